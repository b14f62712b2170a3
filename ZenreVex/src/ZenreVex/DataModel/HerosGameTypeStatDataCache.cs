using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Per game type and hero statistics cache; a type with subtypes gets its own data plus all
    /// subtype data of the same hero combined, as GameTypeStatDataCache does without heroes.
    /// </summary>
    public class HerosGameTypeStatDataCache : KeyValueCache<HerosGameTypeDataKey, GameTypeStatData>
    {
        public PlayerStatisticsData StatisticsSource { get; set; }

        public HerosGameTypeStatDataCache(PlayerStatisticsData psd) : base(key => null)
        {
            StatisticsSource = psd;
            ItemsLoader = new ItemLoaderLambda<HerosGameTypeDataKey, GameTypeStatData>(Load);
        }

        private GameTypeStatData Load(HerosGameTypeDataKey key)
        {
            var gameType = ConfigGameTypes.I.FindGameTypeProfile(key.GameTypeOptionId);
            if (gameType == null)
                return null;
            var datas = gameType.ToIEnumerableWithSingleItem().Union(ConfigGameTypes.I.GetSubtypes(gameType))
                .Select(h => StatisticsSource.GetHerosGameTypeData(new HerosGameTypeDataKey { GameTypeOptionId = h.Id, HeroId = key.HeroId }))
                .Where(h => h != null)
                .ToList();
            // A type without subtypes, or with data in one of them only, returns the stored data
            // itself, so updates made to it are seen through the cache.
            if (datas.Count <= 1)
                return datas.FirstOrDefault();
            return GameTypeStatData.Union(datas);
        }
    }
}
