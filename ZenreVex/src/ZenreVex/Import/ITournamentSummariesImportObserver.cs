/*
 * Callbacks for each imported tournament summary and for the end of the run.
 */
namespace ZenreVex.Import
{
    public interface ITournamentSummariesImportObserver
    {
        void OnSummaryImported();
        void OnSummariesImportCompleted();
    }
}
