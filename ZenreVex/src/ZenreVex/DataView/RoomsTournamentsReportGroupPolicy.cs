/*
 * Groups tournament summaries by the room taken from the tournament info.
 */
using ZenreVex.Poker;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class RoomsTournamentsReportGroupPolicy : ITournamentSummaryGroupPolicy
    {
        public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo) => tournamentInfo.Room;
    }
}
