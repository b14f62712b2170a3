/*
 * Callback that receives the changed tournament info filter.
 */
namespace ZenreVex.DataView
{
    public interface ITournamentFilterChangedObserver
    {
        void OnTournamentFilterChanged(TournamentInfoFilter filter);
    }
}
