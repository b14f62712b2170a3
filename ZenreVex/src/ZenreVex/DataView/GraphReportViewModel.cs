using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The cash Graph tab: a win graph of the hands that pass the date range and the active
    /// hand filter.
    /// </summary>
    public class GraphReportViewModel : ReportViewModel
    {
        private WinGraphReportViewModel _graph;

        public GraphReportViewModel(bool isTourney, PlayerStatisticsData psd)
            : base(ReportTypes.Graphs, isTourney, psd)
        {
            FilterState.ReportFilter.IsReportHandDataFilterVisibble = true;
        }

        public WinGraphReportViewModel Graph
        {
            get => _graph;
            set { _graph = value; RaisePropertyChanged(nameof(Graph)); }
        }

        public override async void Update()
        {
            if (PlayerStatistics?.ReportData == null) return;

            IsUpdated = false;
            IsUpdating = true;
            CancellationTokenSource = new CancellationTokenSource();
            var filter = FilterState.ActiveFilter;
            var hitsAllHands = filter == null || filter.ReportHandDataFilter.HitsAllHands();
            var filterHelper = hitsAllHands ? null : new ReportFilterHelper(filter, IsTourney, PlayerStatistics);
            var dateRange = DateRangeDialog.GetModel();
            var reportData = PlayerStatistics.ReportData;

            var hands = await Task.Run(() =>
            {
                lock (reportData.LockObject)
                {
                    return (IsTourney ? reportData.TourneysDatas : reportData.CashDatas)
                        .Where(h => dateRange.Hits(h.Timestamp) && (hitsAllHands || filterHelper.ProcessReportHandData(h))).ToList();
                }
            });

            Graph = new WinGraphReportViewModel(hands, IsTourney);
            await Graph.LoadAsync();

            IsUpdating = false;
            IsUpdated = true;
        }
    }
}
