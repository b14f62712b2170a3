/*
 * Finds the summary text for a tournament id in a given room.
 */
using ZenreVex.Poker;

namespace ZenreVex.Database.Interfaces
{
    public interface ITournamentSummaryTextProvider
    {
        string FindSummaryText(long tournamentId, Rooms room);
    }
}
