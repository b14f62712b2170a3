using System;
using System.Collections.Generic;
using System.Linq;

namespace ActionFiltering
{
    /// <summary>
    /// The players a hand state holds, looked up by seat.
    /// </summary>
    public class HandPlayerList
    {
        public List<HandPlayer> Items;

        public HandPlayerList(List<HandPlayer> items)
        {
            Items = items ?? new List<HandPlayer>();
        }

        public IEnumerable<HandPlayer> All() => Items;

        /// <summary>
        /// Null when nobody sits at the seat.
        /// </summary>
        public HandPlayer FindBySeat(int seatNmb) => Items.FirstOrDefault(p => p.GetSeatNmb() == seatNmb);

        /// <summary>
        /// Throws when nobody sits at the seat.
        /// </summary>
        public HandPlayer BySeat(int seatNmb) => FindBySeat(seatNmb) ?? throw new InvalidOperationException($"No player at seat #{seatNmb}");

        public HandPlayer GetBySeatNumber(int seatNmb) => BySeat(seatNmb);
        public HandPlayer GetBySeat(int seatNmb) => GetBySeatNumber(seatNmb);
        public HandPlayer FindBySeatNmbOrDefault(int seatNmb) => FindBySeat(seatNmb);
        public HandPlayer GetSeatByNumber(int seatNmb) => FindBySeat(seatNmb);

        public HandPlayer FindByPlayerId(App.Choices.PlayerId playerId) => Items.FirstOrDefault(p => p.GetPlayerId() != null && p.GetPlayerId().Matches(playerId));
        public bool ContainsPlayer(App.Choices.PlayerId playerId) => FindByPlayerId(playerId) != null;

        /// <summary>
        /// Exactly one player's stack lies within tolerance of the given one.
        /// </summary>
        public bool HasPlayerWithStack(double stack, double tolerance) => Items.Count(p => Math.Abs(p.Stack - stack) <= tolerance) == 1;

        public HandPlayer Dealer() => Items.FirstOrDefault(p => p.LiveSeat.IsDealer);
        public HandPlayer Hero() => Items.FirstOrDefault(p => p.GetPlayerId()?.IsHeroVerified == true);

        public int CountSeated() => Items.Count;

        /// <summary>
        /// The chips the player has put in on the current street.
        /// </summary>
        public double GetStreetCommitment(HandPlayer player) => player.StreetAmount;
    }
}
