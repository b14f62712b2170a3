/*
 * Renumbers the seats in a list in place by a fixed shift and wraps past either end of the table,
 * so seat numbers keep counting from 1.
 */
using System.Collections.Generic;

namespace ZenreVex.Poker.Helpers
{
    public static class PlayerSeatsHelper
    {
        /// <summary>
        /// Смещение мест с переходом через границу стола.
        /// </summary>
        public static void ShiftSeats<T>(this IList<T> seats, int shift, int tableSize) where T : class, IHasSeatNmb
        {
            foreach (var seat in seats)
            {
                if (seat == null) continue;

                // The number wraps once in either direction. On a 6-seat table, seat 5 shifted by
                // 3 gives 8 and then 2, and seat 2 shifted by -3 gives -1 and then 5.
                var newSeat = seat.SeatNmb + shift;
                if (newSeat > tableSize)
                {
                    newSeat -= tableSize;
                }
                else if (newSeat < 1)
                {
                    newSeat = tableSize + newSeat;
                }

                seat.SeatNmb = newSeat;
            }
        }
    }
}
