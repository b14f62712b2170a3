using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The regular-player lookup used when none is registered: it knows no regulars, so every
    /// player counts as a fish.
    /// </summary>
    public class RegHelper_EveryoneFish : IRegHelper
    {
        public bool IsReg(string nickname, Rooms room, GameTypeProfile gameTypeProfile) => false;

        public bool IsReg(int aliasId, GameTypeProfile gameTypeProfile) => false;
    }
}
