using Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// Tells whether a manual import runs, from ManualImportStarted and ManualImportStopped.
    /// </summary>
    public class ImportStateProvider
    {
        public bool IsManualImportRunning { get; private set; }

        public ImportStateProvider()
        {
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(h => IsManualImportRunning = true);
            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(h => IsManualImportRunning = false);
        }
    }
}
