using System;
using System.Linq;
using ByteReading;
using HandModels;
using Placeholders;
using ZenreVex.HandScreening;

namespace Screening
{
	/// <summary>
	/// Reads a table state from a recognised screen: each seat's chips, cards and flags, the board,
	/// the pot and whether the screen shows the hand's result. A value the screen does not give
	/// stays null. The hero sits at seat 1 of the screen.
	/// </summary>
	public class ScreenStateReader
	{
		public TableState Read(ScreenChangeDetector frame, TableContext table)
		{
			int tableSize = table.PendingState?.TableSize ?? table.ComparedBlockCount;
			var state = new TableState
			{
				Seats = new SeatCollection(),
				Summary = new TableSizeValidator(tableSize),
				Timestamp = DateTime.Now
			};

			for (int seatNmb = 1; seatNmb <= tableSize; seatNmb++)
			{
				var seat = new Seat { SeatNumber = seatNmb };
				if (frame.TryReadSeatStack(seatNmb, out int stack)) seat.Chips = new MoneyValidator(stack);
				if (frame.ReadSeatCards(seatNmb, out string cards)) seat.Name = new CardsValidator(cards);
				// As the hand frame builder reads a screen seat: IsActive is the dealer button, IsDealer
				// the seat to act and IsBigBlind the seat taking part in the hand.
				if (frame.TryReadSeatDealer(seatNmb, out bool isDealer)) seat.IsActive = new FlagValidator(isDealer);
				if (frame.TryReadSeatActive(seatNmb, out bool isActive)) seat.IsDealer = new FlagValidator(isActive);
				if (frame.TryReadSeatInPlay(seatNmb, out bool isInPlay)) seat.IsBigBlind = new FlagValidator(isInPlay);
				if (frame.TryReadSeatAllIn(seatNmb, out bool isAllIn)) seat.IsAllIn = new FlagValidator(isAllIn);
				if (frame.TryReadSeatSittingOut(seatNmb, out bool isSittingOut)) seat.IsSittingOut = new FlagValidator(isSittingOut);
				if (frame.TryReadSeatWinner(seatNmb, out bool isWinner)) seat.IsWinner = new FlagValidator(isWinner);
				if (frame.TryReadSeatFolded(seatNmb, out bool isFolded)) seat.LastAction = new ValidatedValue<LastActionStates>(isFolded ? LastActionStates.Fold : LastActionStates.None);
				seat.IsHero = new FlagValidator(seatNmb == 1 && frame.IsHero);
				state.Seats.Items.Add(seat);
			}

			if (frame.ReadBoardCards(out string board)) state.Notes = new ValidatedValue<string>(board);
			if (frame.TryReadPotValue(out long pot)) state.Counters = new ValidatedValue<int>((int)pot);
			// The result screen marks the winners; before it, a screen with no seat to act and the
			// table's button shown is the moment before the result.
			state.SecondFlag = new FlagValidator(state.Seats.Items.Any(s => s.IsWinner?.Current() ?? false));
			if (frame.TryReadAnyActiveSeat(out bool anyActive) && frame.TryReadButtonPresent(out bool buttonPresent))
			{
				state.FirstFlag = new FlagValidator(!anyActive && buttonPresent);
			}
			return state;
		}
	}
}
