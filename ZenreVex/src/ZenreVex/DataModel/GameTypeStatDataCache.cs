/*
 * Caches, per game type id, statistics merged over that game type and all of its configured
 * subtypes. The constructor replaces the base's null-returning loader with one that looks up the
 * profile and calls Load, so a key is computed only when the cache asks for it.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public class GameTypeStatDataCache : KeyValueCache<int, GameTypeStatData>
    {
        private PlayerStatisticsData m_psd;

        public PlayerStatisticsData StatisticsSource {
            get => m_psd;
            set => m_psd = value;
        }

        public GameTypeStatDataCache(PlayerStatisticsData psd) : base(gameTypeId => null){
            StatisticsSource = psd;
            ItemsLoader = new ItemLoaderLambda<int, GameTypeStatData>((gameTypeId => Load(default(GameTypeStatData), ConfigGameTypes.I.FindGameTypeProfile(gameTypeId)))); 
        }
        
        /// <summary>
        /// Recurses through the subtype tree and merges everything into one shared result. A leaf
        /// returns its own data, which may be null, without combining it. A missing profile returns
        /// whatever result was passed in.
        /// </summary>
        GameTypeStatData Load(GameTypeStatData result, GameTypeProfile gameType){
            if (gameType == null) {
                return result;
            }

            result = result ?? new GameTypeStatData();
            GameTypeStatData thisGameTypeData = StatisticsSource.GetGameTypeData(gameType.Id);
            List<GameTypeProfile> subtypes = ConfigGameTypes.I.GetSubtypes(gameType).ToList();

            if (subtypes.Count == 0) {
                return thisGameTypeData;
            }

            if (thisGameTypeData != null) {
                result.CombineWith(thisGameTypeData);
            }

            foreach (var gameTypeProfile in subtypes) {
                GameTypeStatData subtypeData = Load(result, gameTypeProfile);
                // A subtype that has children returns the shared result itself, which has already
                // been merged into. The identity check keeps that result from being combined with
                // itself.
                if (subtypeData != null && subtypeData != result) {
                    result.CombineWith(subtypeData);
                }
            }
            
            return result;
        }

    }
}
