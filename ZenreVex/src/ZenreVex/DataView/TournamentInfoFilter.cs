using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Conditions on a tournament: buy-in, room, starting stack in big blinds, entrants, table
    /// size, one tournament id and bounty. The defaults let every tournament through.
    /// </summary>
    [ProtoContract]
    public class TournamentInfoFilter : IEquatable<TournamentInfoFilter>
    {
        [ProtoMember(1)]
        public Range BuyIn = Range.ZeroToInf;
        [ProtoMember(2)]
        public Rooms? Room;
        [ProtoMember(3)]
        public Range InitialStacksizeInBb = Range.ZeroToInf;
        [ProtoMember(4)]
        public Range TotalPlayers = Range.ZeroToInf;
        [ProtoMember(5)]
        public Range TableSize = Range.ZeroToInf;
        [ProtoMember(6)]
        public long TournamentId;
        [ProtoMember(7)]
        public bool HasBounty;

        public bool HitsAllTournaments()
        {
            var def = new TournamentInfoFilter();
            return Equals(def);
        }

        /// <summary>
        /// A tournament without stored info passes only a filter that hits all tournaments.
        /// </summary>
        public bool Hits(TournamentInfo info)
        {
            if (info == null)
                return HitsAllTournaments();

            if (TournamentId != 0 && info.Id != TournamentId)
                return false;
            if (Room != null && info.Room != Room.Value)
                return false;
            if (HasBounty && !info.HasBounty)
                return false;
            if (!BuyIn.IsZeroToInf && !BuyIn.Contains((info.BuyIn ?? 0) + (info.Rake ?? 0)))
                return false;
            if (!InitialStacksizeInBb.IsZeroToInf && (info.InitialStacksizeInBb == null || !InitialStacksizeInBb.Contains(info.InitialStacksizeInBb.Value)))
                return false;
            if (!TotalPlayers.IsZeroToInf && !TotalPlayers.Contains(info.TotalPlayers))
                return false;
            if (!TableSize.IsZeroToInf && !TableSize.Contains(info.TableSize))
                return false;

            return true;
        }

        public bool Equals(TournamentInfoFilter other)
        {
            return other != null
                   && Equals(BuyIn, other.BuyIn)
                   && Room == other.Room
                   && Equals(InitialStacksizeInBb, other.InitialStacksizeInBb)
                   && Equals(TotalPlayers, other.TotalPlayers)
                   && Equals(TableSize, other.TableSize)
                   && TournamentId == other.TournamentId
                   && HasBounty == other.HasBounty;
        }

        public override bool Equals(object obj) => Equals(obj as TournamentInfoFilter);

        public override int GetHashCode() => TournamentId.GetHashCode();
    }
}
