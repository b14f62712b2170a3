/*
 * Groups one table reading: seats, several validators, a timestamp and two flags. Both queries
 * look only at the seats.
 */
using System;
using System.Linq;
using ByteReading;

namespace Placeholders
{
	public class TableState
	{
        public SeatCollection Seats;
        public IdValidator Header;
        public TableSizeValidator Summary;
        public GameNumberValidator BoardState;
        public ValidatedValue<string> Notes;
        public ValidatedValue<int> Counters;
        public DateTime Timestamp;
        public FlagValidator FirstFlag;
        public FlagValidator SecondFlag;

        public bool HasActiveSeat()
        {
            return Seats.Items.Any(seat => seat.IsHero?.Current() ?? false);
        }

        /// <summary>
        /// Returns true as soon as it finds a named seat with exactly 0 chips that is not the hero.
        /// If the only such seat is the hero, it is true only when no seat is flagged all-in. Seats
        /// with unread chips or blank names are passed over, so a hero at 0 chips beside an all-in
        /// seat gives false.
        /// </summary>
        public bool CanStart()
        {
            bool heroReady = false;
            foreach (Seat seat in Seats.Items)
            {
                if (seat.Chips?.Current() == 0)
                {
                    if (!string.IsNullOrWhiteSpace(seat.Name?.Current()))
                    {
                        if (seat.IsHero?.Current() ?? false)
                        {
                            heroReady = true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }

            if (heroReady)
            {
                return Seats.Items.All(seat => seat.IsAllIn == null || !seat.IsAllIn.Current());
            }
            return false;
        }
    }
}
