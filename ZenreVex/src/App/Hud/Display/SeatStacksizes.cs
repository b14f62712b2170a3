using System.Linq;
using Gurock.SmartInspect;

namespace App.Hud.Display
{
	/// <summary>
	/// The seats of one screen frame, indexed by seat number from 1; a seat the frame did not show
	/// is null.
	/// </summary>
	public class SeatStacksizes
	{
		public SeatStacksize[] Seats;

		public SeatStacksizes() : this(new SeatStacksize[0])
		{
		}

		public SeatStacksizes(SeatStacksize[] seats)
		{
			Seats = seats ?? new SeatStacksize[0];
		}

		public SeatStacksize GetSeat(int seatNmb) => seatNmb >= 1 && seatNmb <= Seats.Length ? Seats[seatNmb - 1] : null;

		public bool HasFlag(int seatNmb) => GetSeat(seatNmb)?.IsInPlay == true;

		public SeatStacksize GetActiveSeat() => Seats.FirstOrDefault(s => s != null && s.IsActive);

		public SeatStacksize FindBySeat(int seatNmb) => GetSeat(seatNmb);

		/// <summary>
		/// Seats are numbered from the hero, who sits at seat 1 once he is known.
		/// </summary>
		public SeatStacksize FindHero() => GetSeat(1);

		/// <summary>
		/// The seats the screen shows in the hand.
		/// </summary>
		public SeatStacksize[] GetPlayersWithState() => InPlaySeats();

		/// <summary>
		/// The taken seats the screen shows out of the hand.
		/// </summary>
		public SeatStacksize[] GetPlayersWithoutState() => Seats.Where(s => s != null && !s.IsSeatOpened && !s.IsInPlay).ToArray();

		/// <summary>
		/// The seat the screen shows to act.
		/// </summary>
		public SeatStacksize GetPlayerWithoutStateForHand() => GetActiveSeat();

		public int? ActiveSeatNumber => GetActiveSeat()?.SeatNumber;

		public SeatStacksize GetDealer() => Seats.FirstOrDefault(s => s != null && s.IsDealer);

		/// <summary>
		/// A seat can act while it is in the hand and not all in.
		/// </summary>
		public bool CanAct(int seatNmb)
		{
			var seat = GetSeat(seatNmb);
			return seat != null && seat.IsInPlay && !seat.IsAllIn;
		}

		public bool HasSeatsToAct() => Seats.Any(s => s != null && CanAct(s.SeatNumber));

		public double? GetStack(int seatNmb) => GetSeat(seatNmb)?.Stacksize;

		/// <summary>
		/// The stack the screen shows behind the seat; the hand's stack less this is what the seat
		/// has put in since the hand last saw it.
		/// </summary>
		public double? GetDeficit(int seatNmb) => GetSeat(seatNmb)?.Stacksize;

		public SeatStacksize[] InPlaySeats() => Seats.Where(s => s != null && s.IsInPlay).ToArray();

		public bool IsDifferentFrom(SeatStacksizes other)
		{
			if (other == null || other.Seats.Length != Seats.Length)
				return true;

			for (int i = 0; i < Seats.Length; i++)
			{
				if (Seats[i] == null ? other.Seats[i] != null : !Seats[i].IsSameAs(other.Seats[i]))
					return true;
			}

			return false;
		}

		public InspectorViewerContext WriteTo(InspectorViewerContext context)
		{
			foreach (var seat in Seats.Where(s => s != null))
				context.AppendLine(seat.ToString());
			return context;
		}
	}
}
