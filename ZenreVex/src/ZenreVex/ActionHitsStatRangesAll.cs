/*
 * Implements the stat-range check as always passing: Hits returns true for any nickname, ranges,
 * room, game type or player statistics.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class ActionHitsStatRangesAll : IActionHitsStatRanges
    {
        public bool Hits(
            string nickname, 
            List<FilterStatRange> fliterStatRanges, 
            Rooms room, 
            GameTypeProfile gametypeProfile, 
            PlayerStatisticsData psd)
        {
            return true;
        }
    }
}
