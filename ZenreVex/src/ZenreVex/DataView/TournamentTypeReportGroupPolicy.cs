/*
 * Groups tournament summaries by the tournament type derived from the tournament info; the summary
 * itself is not used.
 */
using ZenreVex.Poker;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
   public class TournamentTypeReportGroupPolicy : ITournamentSummaryGroupPolicy
    {
        public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo) => TournamentType.FromTournamentInfo(tournamentInfo);
    }
}
