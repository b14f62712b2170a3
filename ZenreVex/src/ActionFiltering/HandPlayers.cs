/*
 * Holds the players of one hand and compares two such lists seat by seat. Lists come from a
 * HandRecord through FromRecord or from Clone, and are then checked against another list in one of
 * three ways. CopyStateFrom throws ComparisonException on a null list, a count mismatch or a
 * missing seat. IsEquivalentTo returns false in those cases and hands each seat pair to
 * EqualsClone, and Equals compares each pair with object equality. All three match players by seat
 * number, so list order is ignored, but the counts must agree.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Parsing;
using HandHistoryExport;
using HandModels;

namespace ActionFiltering
{
    public class HandPlayers : System.IEquatable<HandPlayers>
    {
        public List<PlayerInfo> Players = new List<PlayerInfo>();
        /// <summary>
        /// Returns the same list instance as Players, so changes made through either name are
        /// shared.
        /// </summary>
        public List<PlayerInfo> hjw => Players;

        public int PlayerCount => Players.Count;

        /// <summary>
        /// Returns null when no player sits at the seat, and the first match when several do.
        /// </summary>
        public PlayerInfo FindBySeat(int seatNmb)
        {
            return Players.FirstOrDefault(a => a.SeatNmb == seatNmb);
        }

		public void SortByPosition()
		{
            Players.SortBy((k) => k.Pos, new PositionsPreflopComparer());
        }

        /// <summary>
        /// Largest stack among the players; LINQ Max throws InvalidOperationException when the list
        /// is empty.
        /// </summary>
        public double MaxValue => Players.Max(k => k.Stack);

        public HandPlayers Clone()
        {
            return new HandPlayers { Players = Players.ToList((k)=>k.Clone()) };
        }

        public static HandPlayers FromRecord(HandRecord aa)
        {
            return new HandPlayers { Players = aa.Players.ToList((PlayerState c)=>PlayerInfo.FromState(c, aa)) };
        }

		public void CopyStateFrom(HandPlayers other, bool reThrow = false)
        {
            if (other == null)
                throw new ComparisonException("other is nul;");

            if (Players.Count != other.Players.Count)
                throw new ComparisonException("Players count", other.Players.Count, Players.Count);

            for (int i = 0; i < Players.Count; ++i)
            {
                var k = Players[i];
                // The count check above and this seat lookup together pair the two lists, so the
                // order of players in either list does not matter.
                var o = other.FindBySeat(k.SeatNmb);
                if (o == null) throw new ComparisonException(string.Format("No player at SeatNmb={0}", k.SeatNmb));

                k.AssertsClone(o, reThrow);
            }
        }

        public bool IsEquivalentTo(HandPlayers other, bool reThrow = false)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (Players.Count != other.Players.Count)
                return false;

            for (int i = 0; i < Players.Count; ++i)
            {
                var o = other.FindBySeat(Players[i].SeatNmb);
                if (o == null)
                    return false;

                if (!Players[i].EqualsClone(o, reThrow))
				{
                    return false;
				}
            }
            return true;
        }

        public bool Equals(HandPlayers other)
		{
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (Players.Count != other.Players.Count)
                return false;

            for (int i = 0; i < Players.Count; ++i)
            {
                var o = other.FindBySeat(Players[i].SeatNmb);
                if (o == null)
                    return false;

                // Uses the static object.Equals, which falls through to Players[i].Equals(o) after
                // its reference and null checks.
                if (!Equals(Players[i], o))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires an exact type match, so an instance of a subclass never equals a plain
            // HandPlayers.
            if (obj.GetType() != GetType())
                return false;

            return Equals((HandPlayers)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses only the players' names, taken in name order, because Equals matches
            // players by seat whatever their order in the list.
            string str = "";
            foreach (var k in Players.OrderBy(p => p.PlayerInfoCommon.Nickname, System.StringComparer.Ordinal))
            {
                // Names are joined with no separator, so "ab" followed by "c" gives the same
                // string, and hash, as "a" followed by "bc".
                str += k.PlayerInfoCommon.Nickname;
            }
            return str.GetHashCode();
        }
    }
}
