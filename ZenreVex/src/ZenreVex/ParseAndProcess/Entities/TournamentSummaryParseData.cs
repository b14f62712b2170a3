using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Entities
{
    /// <summary>
    /// A tournament summary as read by a summary parser: the tournament and each player's result.
    /// </summary>
    [ProtoContract]
    public class TournamentSummaryParseData
    {
        [ProtoMember(1)]
        public Rooms Room { get; set; }

        [ProtoMember(2)]
        public long TournamentId { get; set; }

        [ProtoMember(3)]
        public bool IsSatellite { get; set; }

        [ProtoMember(4)]
        public Currencies Currency { get; set; }

        [ProtoMember(5)]
        public double BuyIn { get; set; }

        [ProtoMember(6)]
        public double Rake { get; set; }

        [ProtoMember(7)]
        public int TotalPlayers { get; set; }

        [ProtoMember(8)]
        public DateTime? StartDate { get; set; }

        [ProtoMember(9)]
        public bool IsImportedFromPT4 { get; set; }

        [ProtoMember(10)]
        public List<PlayerTournamentSummaryParseData> PlayerDatas { get; set; } = new List<PlayerTournamentSummaryParseData>();

        public double BuyInWithRake => BuyIn + Rake;
    }
}
