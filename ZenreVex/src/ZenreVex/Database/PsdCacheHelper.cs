using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Database
{
    /// <summary>
    /// PsdCache helper class. 
    /// Determines whether need to use original nick psd or alias
    /// </summary>
    public class PsdCacheHelper
    {
        private static PsdCache psdCache = Workflow.Get<PsdCache>();

        private static AliasPsdCache aliasPsdCache = Workflow.Get<AliasPsdCache>();

        public static PlayerStatisticsData GetPsd(PlayerAliasKey key)
        {
            // Alias keys return the combined statistics of all the alias's players, and other keys
            // return that one player's statistics.
            if (key.IsAlias)
            {
                return aliasPsdCache.GetAliasPsd(key.AliasId);
            }

            return psdCache.GetPsd(key.SinglePlayer);
        }
    }
}
