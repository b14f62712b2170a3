/*
 * Selects one street's part of a 64-bit board mask using bit shifts.
 */
using dalbeRel;

namespace ZenreVex
{
    public class MaskHelper
    {
        private const int TurnShift = 13;
        private const int HalfBoardShift = 13;

        public static ulong GetStreetBoardMask(Streets street, ulong boardMask)
        {
            switch (street)
            {
                // Addition binds tighter than shift, so flop and river shift by 26 bits; the
                // turn's left-then-right 13-bit shift clears the top 13 bits.
                case Streets.Flop: return boardMask << HalfBoardShift + HalfBoardShift;
                case Streets.Turn: return (boardMask << TurnShift >> TurnShift);
                case Streets.River: return boardMask >> HalfBoardShift + HalfBoardShift;
                default: throw new System.ArgumentException();
            }
        }
    }
}
