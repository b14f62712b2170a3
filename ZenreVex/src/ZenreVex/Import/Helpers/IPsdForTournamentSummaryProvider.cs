/*
 * Returns player statistics data for a nickname, room and tournament id.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Import.Helpers
{
    public interface IPsdForTournamentSummaryProvider
    {
        PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId);
    }
}
