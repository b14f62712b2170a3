using System;
using System.Linq;
using ActionFiltering;
using App.Choices;
using HandFrameBuilding;
using Placeholders;
using SeatCollection = HandFrameBuilding.SeatCollection;
using ZenreVex.Poker;

namespace ZenreVex.HandScreening
{
	/// <summary>
	/// Seat lookups the screening of a live hand makes: the players of a hand as it started, by
	/// starting stack, index or position, and the seats of a dump by player.
	/// </summary>
	public static class SeatLookupExtensions
	{
		/// <summary>
		/// The players as the hand started (their PlayerInfo keeps the starting stack).
		/// </summary>
		public static HandPlayerList GetPreflop(this HandState hand) => hand.Players;

		/// <summary>
		/// The index of the first player who started the hand with that stack; null when none did.
		/// </summary>
		public static int? FindSeatByStack(this HandPlayerList players, double stack)
		{
			int index = players.Items.FindIndex(p => Math.Abs(p.LiveSeat.Stack - stack) < 0.001);
			return index < 0 ? (int?)null : index;
		}

		public static HandPlayer GetByIndex(this HandPlayerList players, int index) => players.Items[index];

		/// <summary>
		/// Null when no player of the hand sits at that position.
		/// </summary>
		public static HandPlayer GetByPosition(this HandPlayerList players, Positions position) => players.Items.FirstOrDefault(p => p.LiveSeat.Pos == position);

		public static SeatState GetValue(this SeatCollection seats, PlayerId playerId) => seats.Seats.FirstOrDefault(s => s.HandInfo.GetPlayerId().Matches(playerId));

		public static bool ContainsPlayer(this SeatCollection seats, PlayerId playerId) => seats.GetValue(playerId) != null;

		/// <summary>
		/// The player now at the seat replaces the one the dumps placed there; an empty seat stays
		/// empty until a dump shows it.
		/// </summary>
		public static void SaveNewName(this SeatsSet seats, PlayerId playerId, int seatNmb)
		{
			PlayerEntry entry = seats.GetEntryAtSeat(seatNmb);
			if (entry?.Identity == null)
			{
				return;
			}
			entry.Identity.Uuid = new PositiveAmountValidator((int)playerId.Uuid);
			entry.Identity.ShowId = playerId.ShowId != null ? new NumericStringValidator(playerId.ShowId) : null;
			entry.Identity.Nickname = playerId.NickValue != null ? new NameValidator(playerId.NickValue) : null;
		}
	}
}
