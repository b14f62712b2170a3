/*
 * Moves a seat around a circular table by a signed offset, wrapping at the table size, for
 * one-based seat numbers and for zero-based seat indices.
 */
namespace ZenreVex.Common
{
    public static class IntegerExtensions
    {
        /// <summary>
        /// Seats run from 1 to tableSize. Seat 5 + 3 at a 6-seat table gives 8 and wraps to 2; seat
        /// 2 - 5 gives -3 and becomes 3. Only one wrap is applied, so the result stays in range
        /// only while the size of delta is at most tableSize.
        /// </summary>
        public static int ShiftSeatNmb(this int seatNmb, int delta, int tableSize)
        {
            seatNmb += delta;
            if (seatNmb > tableSize)
            {
                seatNmb -= tableSize;
            }

            if (seatNmb <= 0)
            {
                seatNmb = tableSize + seatNmb;
            }

            return seatNmb;
        }

        /// <summary>
        /// The same as ShiftSeatNmb but zero-based: index 4 + 3 at a 6-seat table gives 7 and wraps
        /// to 1; index 0 - 1 becomes 5.
        /// </summary>
        public static int ShiftSeatIndex(this int seatIndex, int delta, int tableSize)
        {
            seatIndex += delta;
            if (seatIndex >= tableSize)
            {
                seatIndex -= tableSize;
            }

            if (seatIndex < 0)
            {
                seatIndex = tableSize + seatIndex;
            }

            return seatIndex;
        }
    }
}
