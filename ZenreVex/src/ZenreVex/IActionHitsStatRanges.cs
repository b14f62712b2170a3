using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    /// <summary>
    /// Decides whether a player's stats lie in the stat ranges of a filter action.
    /// </summary>
    public interface IActionHitsStatRanges
    {
        bool Hits(string nickname, List<FilterStatRange> fliterStatRanges, Rooms room, GameTypeProfile gametypeProfile, PlayerStatisticsData psd);
    }
}
