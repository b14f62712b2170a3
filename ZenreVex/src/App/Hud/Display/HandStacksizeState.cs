/*
 * Keeps a snapshot of the board and of per-seat stack data, and checks it against a live
 * HandState. Most queries forward to the SeatStacksizes object, and the street is worked out from
 * the board string. A stack delta is the hand's current stack minus the seat's recorded deficit,
 * and TryGetStacksize and TryGetMaxStake use these deltas. EnsureDealer and EnsureActiveSeat
 * return this, so they can be chained.
 */
using Placeholders;
using ActionFiltering;
using HandFrameBuilding;
using HandHistoryExport;
using dalbeRel;
using Gurock.SmartInspect;
using System.Linq;
using ZenreVex.ParseAndProcess.Helpers;
using Common;
using System.Collections.Generic;

namespace App.Hud.Display
{
	public class HandStacksizeState
	{
		public string board;

		public dalbeRel.Streets Street
		{
			get
			{
				if (board == null)
				{
					return Streets.Preflop;
				}
				else
				{
					// Half the board length is cast to Streets: a six-character board gives
					// (Streets)3, and an empty string gives (Streets)0.
					return (Streets)(board.Length / 2);
				}
			}
		}

		public SeatStacksizes seats = new SeatStacksizes();

		public bool hasBetDetails;
		public bool hasBoardCards;

		public bool HasSeatFlag(int seatNmb)
		{
			return this.seats.HasFlag(seatNmb);
		}

		public bool IsSeatActive(int seatNmb)
		{
			return seats.ActiveSeatNumber == seatNmb;
		}

		public bool HasSeatsToAct
		{
			get
			{
				return this.seats.HasSeatsToAct();
			}
		}

		public bool IsSeatAllIn(int seatNmb)
		{
			// A seat missing from the snapshot counts as all-in.
			return this.seats.GetSeat(seatNmb)?.IsAllIn ?? true;
		}

		public double? GetSeatDeficit(int seatNmb)
		{
			return this.seats.GetDeficit(seatNmb);
		}

		public double? GetSeatStack(int seat)
		{
			return this.seats.GetStack(seat);
		}

		public bool HasActiveSeatInfo
		{
			get
			{
				return this.seats?.GetActiveSeat() != null;
			}
		}

		public SeatStacksize ActiveSeat
		{
			get
			{
				return this.seats.GetActiveSeat();
			}
		}

		public bool CanSeatAct(int seatNmb)
		{
			return this.seats.CanAct(seatNmb);
		}

		public int DealerSeatNumber()
		{
			return (seats.GetDealer() ?? throw new InvalidHandDataException("Dealer not found")).SeatNumber;
		}

		public bool IsDifferentFrom(HandStacksizeState other)
		{
			return board != other.board
				|| hasBetDetails != other.hasBetDetails
				|| hasBoardCards != other.hasBoardCards
				|| seats.IsDifferentFrom(other.seats);
		}

		public double GetStacksizeDelta(int seatNmb, HandState head)
		{
			double handStack = head.Players.BySeat(seatNmb).Stack;
			double? stackSize = handStack - this.seats.GetDeficit(seatNmb);
			// If the deficit is null, the lifted subtraction yields null and this throws.
			// Otherwise a stack of 100 with a deficit of 20 gives 80.
			return stackSize ?? throw new UnknownStacksizeException(
				$"Stacksize of seat #{seatNmb} is null");
		}

		public bool HasUnsettledStacks(HandState hand)
		{
			// Returns true at the first player whose seat is missing from the snapshot or is
			// unsettled. An empty player list gives false.
			foreach (HandPlayer player in hand.Players.All())
			{
				SeatStacksize seat = seats.GetSeat(player.GetSeatNumber());
				if (seat == null)
				{
					return true;
				}

				// Seats with no recorded stacksize are skipped. Any other seat counts as settled
				// only if its delta is within 1e-05 of zero.
				if (seat.Stacksize.HasValue && !GetStacksizeDelta(player.GetSeatNumber(), hand).IsAlmostZero(1e-05))
				{
					return true;
				}
			}

			return false;
		}

		public bool TryGetStacksize(int seatNmb, HandState hand, out double stacksize)
		{
			// On the same street the result is the initial stack plus the delta, and the method
			// always returns true. On another street the out value stays 0, and true only means
			// the delta is about zero or at most the player's street commitment, for example a
			// delta of 5 against a commitment of 10.
			if (!IsDifferentStreet(hand))
			{
				HandPlayer currentPlayer = hand.Players.BySeat(seatNmb);
				stacksize = currentPlayer.InitialStack + GetStacksizeDelta(seatNmb, hand);
				return true;
			}

			stacksize = 0;
			double delta = GetStacksizeDelta(seatNmb, hand);
			if (delta.IsAlmostZero(1e-05))
			{
				return true;
			}

			HandPlayer player = hand.Players.BySeat(seatNmb);
			if (delta.IsLessOrEqual(hand.Players.GetStreetCommitment(player), 1e-05))
			{
				return true;
			}

			return false;
		}

		public bool TryGetMaxStake(HandState hand, out double maxStake)
		{
			maxStake = 0;
			// Returns false at the first in-play seat without a stack. Since maxStake starts at 0,
			// no seats, or only negative stacks, give true with 0.
			foreach (SeatStacksize seat in seats.Seats.NotNull().Where(s => s.IsInPlay))
			{
				if (!TryGetStacksize(seat.SeatNumber, hand, out double stacksize))
				{
					return false;
				}

				if (maxStake < stacksize)
				{
					maxStake = stacksize;
				}
			}

			return true;
		}

		public bool IsDifferentStreet(HandState currentSpot)
		{
			return currentSpot.Street != Street;
		}

		public InspectorViewerContext WriteTo(InspectorViewerContext inspectorViewerContext)
		{
			inspectorViewerContext.StartGroup("HandStacksizeState");
			inspectorViewerContext.AppendKeyValue("Board", board);
			seats?.WriteTo(inspectorViewerContext);
			return inspectorViewerContext;
		}

		public HandStacksizeState EnsureDealer()
		{
			if (seats.GetDealer() == null)
			{
				throw new InvalidHandDataException("Dealer not found");
			}

			return this;
		}

		public HandStacksizeState EnsureActiveSeat()
		{
			if (seats.GetActiveSeat() == null)
			{
				throw new InvalidHandDataException("Active seat is not found");
			}

			return this;
		}
	}
}
