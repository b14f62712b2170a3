using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A win graph over a list of hands (a report row, a cash session), with its summary; the
    /// options are the saved cash or tournament ones.
    /// </summary>
    public class WinGraphReportViewModel : ObservableObject, IRequireLoad
    {
        private readonly List<HandRecord> _handDatas;
        private WinGraphViewModel _graph;
        private WinGraphSummary _summary;
        private bool _isLoading;

        public WinGraphReportViewModel(List<HandRecord> graphPointDatas, bool isTourneysGraph)
        {
            _handDatas = graphPointDatas;
            Options = ConfigWinGraphOptions.Instance.GetOptions(isTourneysGraph);
        }

        public WinGraphOptions Options { get; }

        public event System.Action ReloadRequested;

        public WinGraphViewModel Graph
        {
            get => _graph;
            set { _graph = value; RaisePropertyChanged(nameof(Graph)); }
        }

        public WinGraphSummary Summary
        {
            get => _summary;
            set { _summary = value; RaisePropertyChanged(nameof(Summary)); }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { _isLoading = value; RaisePropertyChanged(nameof(IsLoading)); }
        }

        public static WinGraphViewModel GetGraph(WinGraphOptions options, List<HandRecord> handDatas, out WinGraphSummary summary)
        {
            return new WinGraphViewModel(WinGraphHelper.GetWinGraphViewData(handDatas, options, out summary), options);
        }

        /// <summary>
        /// Builds the graph on the calling thread (LoadingControl calls it off the UI thread).
        /// </summary>
        public void Load()
        {
            IsLoading = true;
            Graph = GetGraph(Options, _handDatas, out var summary);
            Summary = summary;
            IsLoading = false;
        }

        public void Reload()
        {
            Load();
        }

        public async Task LoadAsync()
        {
            IsLoading = true;
            WinGraphSummary summary = null;
            Graph = await Task.Run(() => GetGraph(Options, _handDatas, out summary));
            Summary = summary;
            IsLoading = false;
        }
    }
}
