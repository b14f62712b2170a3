using System.Collections.Generic;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// Orders positions as they act preflop: UTG first, then towards the button, the blinds, and
    /// the straddle last.
    /// </summary>
    public class PositionsPreflopComparer : IComparer<Positions>
    {
        public int Compare(Positions x, Positions y) => GetOrder(x).CompareTo(GetOrder(y));

        private static int GetOrder(Positions position) => position == Positions.Straddle ? int.MaxValue : -(int)position;
    }
}
