using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The filter of a report: conditions on each hand, on the tournament a hand or summary
    /// belongs to, and on the number of rebuys. Saved in .repf files and in the reports config.
    /// </summary>
    [ProtoContract]
    public class ReportFilter : IEquatable<ReportFilter>
    {
        [ProtoMember(1)]
        public ReportHandDataFilter ReportHandDataFilter = new ReportHandDataFilter();
        [ProtoMember(2)]
        public TournamentInfoFilter TournamentInfoFilter = new TournamentInfoFilter();
        [ProtoMember(3)]
        public Range RebuysRange = Range.ZeroToInf;

        public bool IsRebuysRangeDefault => RebuysRange == null || RebuysRange.Equals(Range.ZeroToInf);

        public bool HitsAllHands()
        {
            return ReportHandDataFilter.HitsAllHands() && HitsAllTournaments();
        }

        public bool HitsAllTournaments()
        {
            return TournamentInfoFilter.HitsAllTournaments() && IsRebuysRangeDefault;
        }

        /// <summary>
        /// A summary passes when its tournament passes the tournament filter and its rebuys are in
        /// the rebuys range.
        /// </summary>
        public bool HitsTournament(PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
        {
            if (!IsRebuysRangeDefault && (summary == null || !RebuysRange.Contains(summary.RebuysCount)))
                return false;

            return TournamentInfoFilter.Hits(tournamentInfo);
        }

        public bool Equals(ReportFilter other)
        {
            return other != null
                   && ReportHandDataFilter.Equals(other.ReportHandDataFilter)
                   && TournamentInfoFilter.Equals(other.TournamentInfoFilter)
                   && Equals(RebuysRange, other.RebuysRange);
        }

        public override bool Equals(object obj) => Equals(obj as ReportFilter);

        public override int GetHashCode() => RebuysRange?.GetHashCode() ?? 0;
    }
}
