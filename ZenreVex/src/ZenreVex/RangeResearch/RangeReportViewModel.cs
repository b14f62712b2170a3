using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// One report of the range research window: its stored result, and the research that builds
    /// it again (find the players, gather their stats, save) with its progress and cancel.
    /// </summary>
    public class RangeReportViewModel : ViewModelBase<RangeReport>
    {
        private bool _isNameInEditMode;
        private RangeReportBuildObserver _buildObserver;
        private RangeReportResultViewModel _result;
        private CancellationTokenSource _cancellation;

        public RangeReportViewModel(RangeReport report) : base(report)
        {
            BuildCommand = new RelayCommand(Build, () => _cancellation == null);
            CancelCommand = new RelayCommand(() => _cancellation?.Cancel(), () => _cancellation != null);
            LoadResult();
        }

        public ICommand BuildCommand { get; }

        public ICommand CancelCommand { get; }

        public bool IsNameInEditMode
        {
            get => _isNameInEditMode;
            set
            {
                _isNameInEditMode = value;
                RaisePropertyChanged(nameof(IsNameInEditMode));
            }
        }

        /// <summary>
        /// The progress of the research running; null when none runs.
        /// </summary>
        public RangeReportBuildObserver BuildObserver
        {
            get => _buildObserver;
            private set
            {
                _buildObserver = value;
                RaisePropertyChanged(nameof(BuildObserver));
                RaisePropertyChanged(nameof(IsResultVisible));
            }
        }

        public RangeReportResultViewModel Result
        {
            get => _result;
            private set
            {
                _result = value;
                RaisePropertyChanged(nameof(Result));
                RaisePropertyChanged(nameof(IsResultVisible));
            }
        }

        public bool IsResultVisible => Result != null && BuildObserver == null;

        /// <summary>
        /// The result saved by the last research of this report, if any.
        /// </summary>
        private void LoadResult()
        {
            var dbService = Workflow.Get<IRangeResearchDbService>();
            var header = dbService?.GetReportHeader(Model.Id);
            var data = header == null ? null : dbService.GetReportData(Model.Id, Model.GameTypeOptionId, null);
            if (data != null)
                Result = new RangeReportResultViewModel(new RangeReportResult { Header = header, Data = data });
        }

        private async void Build()
        {
            var report = GetModel();
            var observer = new RangeReportBuildObserver(Workflow.Get<PlayersBaseStatsRepository>().Players.Count);
            observer.CurrentOperationChanged += () => RaisePropertyChanged(nameof(BuildObserver));
            _cancellation = new CancellationTokenSource();
            BuildObserver = observer;
            try
            {
                var data = await new RangeReportBuilder(observer).BuildReportAsync(report, _cancellation.Token);
                if (_cancellation.IsCancellationRequested)
                    return;
                data.PlayersProcessed = observer.PlayersProcessedWhileFinding;
                var result = new RangeReportResult
                {
                    Header = new RangeReportResultHeader(report, data.PlayersFound, data.PlayersProcessed, observer.LoadedPlayers, observer.HandsProcessed, DateTime.Now),
                    Data = data
                };
                observer.OnSavingStarted();
                await Task.Run(() => Workflow.Get<IRangeResearchDbService>().SaveReport(result));
                observer.OnSavingCompleted();
                Result = new RangeReportResultViewModel(result);
            }
            catch (Exception e)
            {
                LogSessions.RangeResearch.LogException($"in {nameof(RangeReportViewModel)}.{nameof(Build)}", e);
            }
            finally
            {
                _cancellation = null;
                BuildObserver = null;
            }
        }
    }
}
