using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The filter results of one player in one hand: the player (fsw) and, by filter id, the value
    /// each filter he had an opportunity in gives his statistics (fsz).
    /// </summary>
    public class HandFilterResult
    {
        public NicknameRoom fsw;

        public Dictionary<int, FilterStatValue> fsz = new Dictionary<int, FilterStatValue>();
    }
}
