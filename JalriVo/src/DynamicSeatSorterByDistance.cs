/*
 * Orders seat states round the table so the seat just after a reference seat comes first and the
 * reference seat itself comes last.
 */
using JalriVo.Common;
using System;
using System.Collections.Generic;

namespace JalriVo
{
    public class DynamicSeatSorterByDistance : IComparer<LiveDynamicSeatState>
    {
        private readonly int _lastSeatNmb;
        private readonly int _tableSize;

        public DynamicSeatSorterByDistance(int lastSeatNmb, int tableSize)
        {
            this._lastSeatNmb = lastSeatNmb;
            this._tableSize = tableSize;
        }

        public int Compare(LiveDynamicSeatState x, LiveDynamicSeatState y)
        {
            if (x == null)
            {
                throw new ArgumentNullException(nameof(x));
            }

            if (y == null)
            {
                throw new ArgumentNullException(nameof(y));
            }

            // The result is negated so larger distances sort first. With reference seat 3 at a
            // 6-seat table, the order is 4, 5, 6, 1, 2, 3 (distances 5, 4, 3, 2, 1, 0).
            return -DistanceToSeat(x.SeatNmb, this._lastSeatNmb, this._tableSize).CompareTo(DistanceToSeat(y.SeatNmb, this._lastSeatNmb, this._tableSize));
        }

        private static int DistanceToSeat(int seatNmbFrom, int seatNmbTo, int tableSize)
        {
            int distance = seatNmbTo - seatNmbFrom;

            // Wraps seats that lie after the reference seat back around the table, for example
            // seat 5 to seat 3 at 6 seats gives -2 + 6 = 4.
            if (distance < 0)
            {
                distance += tableSize;
            }

            return distance;
        }
    }
}
