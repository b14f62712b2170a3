using System.Linq;
using Common;

namespace ZenreVex.DataModel
{
    public static class PsdStatMapHelper
    {
        /// <summary>
        /// The player's filter data of every game type added together, serialized.
        /// </summary>
        public static PsdStatMap GetMap(PlayerStatisticsData psd)
        {
            return new PsdStatMap { Data = GameTypeStatData.Union(psd.GameTypeDatas.Values).FiltersData };
        }

        public static byte[] GetMapBytes(PlayerStatisticsData psd)
        {
            return GetMap(psd).SerializeToBytes();
        }
    }
}
