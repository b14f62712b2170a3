/*
 * Payload of PsdChanged: the player, game type range and profile, the updated statistics, filter
 * check data and hand, plus the ids of changed filters.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.DataView
{
    public class PsdChangedEventArgs
    {
        public PlayerAliasKey PlayerAliasKey;
        public GameTypesRange GameTypesRange;
        public GameTypeProfile GameTypeProfile;

        public PlayerStatisticsData Psd;
        public HandFilterResult PlayerCheckData;
        public HandRecord Hand;

        /// <summary>
        /// Starts empty rather than null, so subscribers can iterate it directly; each id yields
        /// one notification.
        /// </summary>
        public List<int> ChangedFiltersIds = new List<int>();
    }
}
