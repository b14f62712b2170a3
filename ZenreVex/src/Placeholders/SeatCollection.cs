using System.Collections.Generic;
using System.Linq;
using HandFrameBuilding;
using HandModels;

namespace Placeholders
{
	/// <summary>
	/// Seats are kept in any order; lookups go by SeatNumber.
	/// </summary>
	public class SeatCollection
	{
        public int CountOccupied
        {
            get { return Items.Count(seat => seat.IsActive != null && seat.IsActive.Current()); }
        }

        public Seat FindFirstFlagged()
        {
            return Items.FirstOrDefault(seat => seat.IsActive?.Current() ?? false);
        }

        public bool HasAnySeatWithFlag
        {
            get { return Items.Any(seat => seat.IsDealer != null && seat.IsDealer.Current()); }
        }

        public IEnumerable<Seat> GetFlaggedSeats
        {
            get { return Items.Where(seat => seat.IsSittingOut?.Current() ?? false); }
        }

        public IEnumerable<Seat> All => Items;

        /// <summary>
        /// A screen seat's dealer button is its IsActive flag, as the hand frame builder reads it.
        /// </summary>
        public int DealersCount() => Items.Count(seat => seat.IsActive?.Current() ?? false);

        public bool IsAllInPlayerExists() => Items.Any(seat => seat.IsAllIn?.Current() ?? false);

        public Seat HeroOrDefault() => Items.FirstOrDefault(seat => seat.IsHero?.Current() ?? false);

        /// <summary>
        /// The chips of seats 1..seatCount in seat order; a missing seat or unread chips is null.
        /// </summary>
        public StackSizesSet ToSeatMap(int seatCount)
        {
            return new StackSizesSet(Enumerable.Range(1, seatCount).Select(n => (double?)Items.FirstOrDefault(s => s.SeatNumber == n)?.Chips?.Current()));
        }

        /// <summary>
        /// Seats are numbered from 1: index 0 holds seat 1. A missing seat is empty, and seats
        /// numbered above seatCount are left out.
        /// </summary>
        public SeatSnapshot BuildSnapshot(int seatCount)
        {
            var snapshots = new SeatInfo[seatCount];
            for (int i = 0; i < seatCount; i++)
            {
                int seatNumber = i + 1;
                Seat seat = Items.FirstOrDefault(s => s.SeatNumber == seatNumber);
                snapshots[i] = seat != null ? seat.ToSnapshot() : new SeatInfo { SeatNumber = seatNumber, IsEmpty = true };
            }
            return new SeatSnapshot { SeatCount = seatCount, Seats = snapshots.ToList() };
        }

        public List<Seat> Items = new List<Seat>();
    }
}
