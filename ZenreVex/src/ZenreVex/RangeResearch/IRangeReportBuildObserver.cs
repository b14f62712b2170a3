/*
 * Callbacks reporting the stages of building a range report, each stage with a started and
 * completed call, plus per-item events and case and opportunity counts.
 */
namespace ZenreVex.RangeResearch
{
    public interface IRangeReportBuildObserver
    {
        void OnFindingPlayersStarted();

        void OnFindingPlayersCompleted();

        void OnFindingPlayerProcessed();

        void OnPlayerFound();

        void OnSavingStarted();

        void OnSavingCompleted();

        void OnLoadingDataStarted();

        void OnPlayersDataLoaded();

        void OnLoadingDataCompleted();

        void OnCalculatingStatsStarted();

        void OnCalculatingStatsCompleted();

        void OnStatCaseOppsFound(int cases, int opps);

        /// <summary>
        /// HandsToProcess can only be set, while HandsProcessed can be read back as well.
        /// </summary>
        int HandsToProcess { set; }
        int HandsProcessed { get; set; }
    }
}
