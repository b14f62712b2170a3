using System.Collections.Generic;
using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// One pot of a showdown: its size, the nicknames who can win it, and the board it is decided
    /// on (null for the full board).
    /// </summary>
    public class SidePotData
    {
        public double PotSize;
        public List<string> Pretenders;
        public Board Board;

        public override string ToString() => $"{PotSize}: {string.Join(",", Pretenders)}";
    }
}
