using System;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The kind of a tournament as one row of the tournament type report: MTT or SNG, table
    /// size, speed, bounty, double or nothing and the game. Equal kinds share a row.
    /// </summary>
    public class TournamentType : IEquatable<TournamentType>, IComparable<TournamentType>
    {
        public bool IsMtt { get; set; }
        public int TableSize { get; set; }
        public TournamentSpeedTypes SpeedType { get; set; }
        public bool HasBounty { get; set; }
        public bool IsDoubleOrNothing { get; set; }
        public string Game { get; set; }

        public static TournamentType FromTournamentInfo(TournamentInfo info)
        {
            if (info == null)
                return null;

            return new TournamentType
            {
                IsMtt = info.IsMtt == true,
                TableSize = info.TableSize,
                SpeedType = info.SpeedType,
                HasBounty = info.HasBounty,
                IsDoubleOrNothing = info.IsDoubleOrNothing,
                Game = info.IsOmahaFive ? "PLO5" : info.IsOmaha ? "PLO" : info.IsShortDeck || info.IsShortDeckSbt ? "Short Deck" : info.IsLimit ? "FL" : "NL"
            };
        }

        /// <summary>MTTs come after SNGs; then by table size, speed and the remaining flags.</summary>
        public int CompareTo(TournamentType other)
        {
            if (other == null)
                return 1;

            var result = IsMtt.CompareTo(other.IsMtt);
            if (result == 0) result = TableSize.CompareTo(other.TableSize);
            if (result == 0) result = SpeedType.CompareTo(other.SpeedType);
            if (result == 0) result = HasBounty.CompareTo(other.HasBounty);
            if (result == 0) result = IsDoubleOrNothing.CompareTo(other.IsDoubleOrNothing);
            if (result == 0) result = string.CompareOrdinal(Game, other.Game);
            return result;
        }

        public bool Equals(TournamentType other) => other != null && CompareTo(other) == 0;

        public override bool Equals(object obj) => Equals(obj as TournamentType);

        public override int GetHashCode() => (IsMtt, TableSize, SpeedType, HasBounty, IsDoubleOrNothing, Game).GetHashCode();

        public override string ToString()
        {
            return $"{Game} {(IsMtt ? "MTT" : "SNG")} {TableSize}-max {SpeedType}{(HasBounty ? " Bounty" : null)}{(IsDoubleOrNothing ? " DoN" : null)}";
        }
    }
}
