/*
 * Holds one report row for a tournament a player played: the tournament's info, the player's
 * summary for it, its type, net winnings and chip EV. The filling constructor derives the last
 * three from the summary and info, while the parameterless one leaves every field at its default.
 * TournamentInfo must be set before filtering hands, which keeps those whose TournamentId matches
 * its Id.
 */
using System;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    public class LastTournamentsReportRow
    {
        TournamentInfo tournamentInfo;

        public TournamentInfo TournamentInfo
        {
            get
            {
                return tournamentInfo;
            }
            set
            {
                tournamentInfo = value;
            }
        }

        PlayerTournamentSummary summary;

        public PlayerTournamentSummary Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
            }
        }

        TournamentType type;

        public TournamentType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        double netWon;

        public double NetWon
        {
            get
            {
                return netWon;
            }
            set
            {
                netWon = value;
            }
        }

        double chipEV;

        public double ChipEV
        {
            get
            {
                return chipEV;
            }
            set
            {
                chipEV = value;
            }
        }

        public LastTournamentsReportRow()
        {
        }

        public LastTournamentsReportRow(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
        {
            // Both arguments are checked up front because each derived value below reads from
            // them.
            if (summary == null)
            {
                throw new ArgumentNullException("summary");
            }
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            Summary = summary;
            TournamentInfo = info;
            // A missing net result from the summary becomes zero, so the row always carries a
            // number.
            NetWon = summary.NetWon(info).GetValueOrDefault();
            Type = TournamentType.FromTournamentInfo(info);
            ChipEV = summary.ChipEV;
        }

        public System.Collections.Generic.IEnumerable<HandRecord> GetReportHandDatas(System.Collections.Generic.IEnumerable<HandRecord> playerReportData)
        {
            // Filtering is deferred: hands are tested only when the result is enumerated, so a
            // TournamentInfo replaced in between decides which hands pass.
            return System.Linq.Enumerable.Where<HandRecord>(playerReportData, new System.Func<HandRecord, bool>(IsFromTournament));
        }

        bool IsFromTournament(HandRecord h)
        {
            return h.TournamentId == TournamentInfo.Id;
        }
    }
}
