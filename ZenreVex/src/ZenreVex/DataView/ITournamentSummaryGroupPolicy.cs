/*
 * Returns the group key for a tournament summary, given its tournament info.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public interface ITournamentSummaryGroupPolicy
    {
        object GetGroup(DataModel.PlayerTournamentSummary summary, TournamentInfo tournamentInfo);
    }
}
