using System.Collections.Generic;
using System.Linq;
using HandFrameBuilding;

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

        /// <summary>
        /// Seats are numbered from 1: index 0 holds seat 1. Missing seats stay null, and seats
        /// numbered above seatCount are left out.
        /// </summary>
        public TableSnapshot BuildSnapshot(int seatCount)
        {
            var snapshots = new SeatSnapshot[seatCount];
            for (int i = 0; i < seatCount; i++)
            {
                int seatNumber = i + 1;
                Seat seat = Items.FirstOrDefault(s => s.SeatNumber == seatNumber);
                if (seat != null)
                {
                    snapshots[i] = seat.ToSnapshot();
                }
            }
            return new TableSnapshot(snapshots);
        }

        public List<Seat> Items = new List<Seat>();
    }
}
