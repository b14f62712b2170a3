using System.Collections.Generic;
using System.Linq;
using App.Choices;
using Placeholders;
using ZenreVex.Common;

namespace HandFrameBuilding
{
    /// <summary>
    /// The players at a table's seats as the dumps place them. Seats are numbered from the hero:
    /// once he is known he sits at seat 1 and the others follow in dump order. A player read at
    /// the same seat in two dumps in a row is verified.
    /// </summary>
    public class SeatsSet
    {
        private readonly PlayerEntry[] seats;
        private PlayerId heroId;

        public SeatsSet(int capacity)
        {
            seats = new PlayerEntry[capacity];
        }

        public int Capacity => seats.Length;

        public IEnumerable<PlayerEntry> VerifiedSeats => seats.Where(IsVerified);

        public PlayerEntry GetEntryAtSeat(int seatNmb) => seatNmb >= 1 && seatNmb <= seats.Length ? seats[seatNmb - 1] : null;

        public PlayerEntry FindByPlayerIDOrDefault(int seatNmb) => GetEntryAtSeat(seatNmb);

        public bool ContainsPlayer(PlayerId playerId) => playerId != null && seats.Any(entry => entry != null && entry.GetPlayer().ToPlayerId().Matches(playerId));

        public bool FindSeatNmb(PlayerId playerId) => ContainsPlayer(playerId);

        /// <summary>
        /// The seat of the player with either (non-zero) uuid.
        /// </summary>
        public bool FindSeatNmb(int? uuid, int? otherUuid, out int seatNmb)
        {
            for (int i = 0; i < seats.Length; i++)
            {
                int? seatUuid = seats[i]?.Identity?.Uuid?.Current();
                if (seatUuid.HasValue && seatUuid.Value != 0 && (seatUuid == uuid || seatUuid == otherUuid))
                {
                    seatNmb = i + 1;
                    return true;
                }
            }
            seatNmb = 0;
            return false;
        }

        /// <summary>
        /// Marks the hero among the seated players.
        /// </summary>
        public void SetHero(PlayerId heroId)
        {
            this.heroId = heroId;
            foreach (PlayerEntry entry in seats.Where(entry => entry != null))
            {
                entry.Identity.IsHeroSeat = heroId != null && heroId.Matches(entry.Identity.ToPlayerId());
            }
        }

        /// <summary>
        /// Places the dump's players at their seats; true when a seat got another player or was
        /// emptied.
        /// </summary>
        public bool Update(FrameDumpExtra frameDump, TableContext context)
        {
            PlayerId hero = context.GetHeroId() ?? heroId;
            int shift = hero != null ? frameDump.OccupiedSeats.GetTablePositionIndex(hero).GetValueOrDefault() : 0;
            bool changed = false;
            List<PlayerSeatState> players = frameDump.OccupiedSeats.Players;
            for (int index = 0; index < players.Count && index < seats.Length; index++)
            {
                int seatNmb = (index + 1).ShiftSeatNmb(shift, seats.Length);
                PlayerEntry current = seats[seatNmb - 1];
                PlayerIdentity identity = players[index]?.Identity;
                if (identity == null || !identity.HasIdentity())
                {
                    changed |= current != null;
                    seats[seatNmb - 1] = null;
                    continue;
                }
                if (current != null && current.Identity.ToPlayerId().Matches(identity.ToPlayerId()))
                {
                    current.Identity.Uuid?.MarkVerified();
                    current.Identity.ShowId?.MarkVerified();
                    current.Identity.Nickname?.MarkVerified();
                    continue;
                }
                PlayerIdentity seated = new PlayerIdentity
                {
                    Uuid = identity.Uuid == null ? null : new PositiveAmountValidator(identity.Uuid.Current()),
                    ShowId = identity.ShowId == null ? null : new NumericStringValidator(identity.ShowId.Current()),
                    Nickname = identity.Nickname == null ? null : new NameValidator(identity.Nickname.Current()),
                    SeatNumber = new DigitValidator(seatNmb)
                };
                seated.IsHeroSeat = hero != null && hero.Matches(seated.ToPlayerId());
                seats[seatNmb - 1] = new PlayerEntry { Identity = seated };
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// A seat the screen shows without a stack is empty: its player has left. True when a
        /// player was taken off.
        /// </summary>
        public bool Update(TableState frameOcr, TableContext context)
        {
            bool changed = false;
            foreach (Seat seat in frameOcr.Seats.Items.Where(seat => seat.Chips == null))
            {
                if (GetEntryAtSeat(seat.SeatNumber) != null)
                {
                    seats[seat.SeatNumber - 1] = null;
                    changed = true;
                }
            }
            if (changed)
            {
                context.Logger?.LogVerbose("Seats emptied by the screen");
            }
            return changed;
        }

        private static bool IsVerified(PlayerEntry entry)
        {
            PlayerIdentity identity = entry?.Identity;
            return identity != null && identity.HasIdentity() && (identity.Uuid?.Advance() ?? identity.ShowId?.Advance() ?? false);
        }

        public override string ToString()
        {
            return string.Join("; ", seats.Select((entry, index) => $"#{index + 1} {entry?.GetPlayer()?.ToPlayerId().ToString() ?? "empty"}"));
        }
    }
}
