using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// The manual import the main window shows: imports the chosen files through
    /// LightManualImportHelper, with Observer reporting progress, then builds their stats through
    /// BuildStatsWorker and applies the stored tournament summaries. The auto import pauses
    /// meanwhile (ManualImportStarted/ManualImportStopped).
    /// </summary>
    public class ImportViewModel : ObservableObject
    {
        private CancellationTokenSource _cancellation;
        private LightImportObserver _observer;
        private BuildStatsWorker _buildStatsWorker;

        public LightImportObserver Observer
        {
            get => _observer;
            private set
            {
                _observer = value;
                RaisePropertyChanged();
            }
        }

        public bool IsRunning => _cancellation != null;

        public Task ImportFilesAsync(IEnumerable<string> files)
        {
            List<string> fileList = files.ToList();
            Observer = new LightImportObserver(fileList.Count);
            _cancellation = new CancellationTokenSource();
            RaisePropertyChanged(nameof(IsRunning));
            CancellationToken token = _cancellation.Token;

            return Task.Run(() =>
            {
                Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(this);
                try
                {
                    Observer.OnPreviewStarted();
                    Observer.OnStarted();
                    int importNmb = DatabaseService.GetIntValue(DatabaseService.ImportNumberKey);
                    using (var helper = new LightManualImportHelper(Observer, token, DateTime.MinValue, importNmb))
                        helper.ImportFromFiles(fileList);
                    // Each import stores its hands under a number of its own.
                    DatabaseService.IncrementValue(DatabaseService.ImportNumberKey, 1);
                    // The stats of the stored hands are built before the import counts as stopped:
                    // ManualImportStopped makes the players and stats caches reload them.
                    if (!token.IsCancellationRequested)
                    {
                        using (var built = new ManualResetEventSlim())
                        {
                            _buildStatsWorker = BuildStatsWorker.StartIfUnbuiltHands(w => built.Set());
                            if (_buildStatsWorker != null)
                                built.Wait();
                        }
                        // The stored summaries are then applied to the players' tournament results.
                        TournamentSummariesImportHelper.ImportSummaries(
                            Workflow.Get<UnbuiltTournamentSummariesProvider>().GetUnbuiltSummaries(), token, null);
                    }
                }
                finally
                {
                    _cancellation = null;
                    _buildStatsWorker = null;
                    RaisePropertyChanged(nameof(IsRunning));
                    Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(this);
                }
            });
        }

        public void Stop()
        {
            Observer?.OnPreviewStopped();
            _cancellation?.Cancel();
            _buildStatsWorker?.Stop();
        }
    }
}
