/*
 * Backs a tournament win graph view that draws either a net-won-per-tournament line built from
 * tournament summaries or a hand-based chips graph built from hand records, depending on the
 * options' hand-winnings mode. Load picks the mode, builds the matching graph and summary, and
 * sets IsLoading around the work, while LoadAsync runs Load as a started task. When options
 * change, the handler adopts a newly chosen currency, saves the options to configuration, then
 * raises ReloadRequested or, with no subscriber, loads itself. Hand records are obtained lazily
 * and cached in a field.
 */
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Placeholders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    public class TournamentsWinGraphViewModel : global::Common.ObservableObject, global::Common.IRequireLoad
    {
        private readonly List<PlayerTournamentSummary> _summaries;
        private List<HandRecord> _reportHandDatas;
        /// <summary>
        /// Used only when no hand records were passed in; its result is cached into
        /// _reportHandDatas on the first hand-mode load.
        /// </summary>
        private readonly Func<List<HandRecord>> _getReportHandDatas;
        private Currencies _currency;

        private TournamentWinGraphSummary _summary;
        private WinGraphSummary _chipsGraphSummary;
        private TournamentWinGraphOptionsViewModel _options;
        private GraphViewModel _graph;
        private WinGraphViewModel _chipsGraph;
        private bool _isLoading;

        public event Action ReloadRequested;

        public TournamentsWinGraphViewModel(List<PlayerTournamentSummary> summaries,
            List<HandRecord> reportHandDatas, Currencies currency,
            Func<List<HandRecord>> getReportHandDatas = null)
        {
            if (summaries == null)
                throw new ArgumentNullException(nameof(summaries));

            _summaries = summaries;
            _reportHandDatas = reportHandDatas;
            _getReportHandDatas = getReportHandDatas;

            // Points is replaced by Dollar, so the tournament graph never starts in Points; any
            // other currency is kept as given.
            _currency = currency == Currencies.Points
                ? Currencies.Dollar
                : currency;

            Options = new TournamentWinGraphOptionsViewModel(ConfigWinGraphOptions.Instance.TournamentOptions, true, null);
            // Subscribing here means any later option change can save configuration and trigger a
            // reload.
            Options.GraphOptionsChanged += OnGraphOptionsChanged;
        }

        public TournamentWinGraphSummary Summary
        {
            get => _summary;
            set { _summary = value; RaisePropertyChanged(nameof(Summary)); }
        }

        public WinGraphSummary ChipsGraphSummary
        {
            get => _chipsGraphSummary;
            set { _chipsGraphSummary = value; RaisePropertyChanged(nameof(ChipsGraphSummary)); }
        }

        public TournamentWinGraphOptionsViewModel Options
        {
            get => _options;
            set { _options = value; RaisePropertyChanged(nameof(Options)); }
        }

        public GraphViewModel Graph
        {
            get => _graph;
            set { _graph = value; RaisePropertyChanged(nameof(Graph)); }
        }

        public WinGraphViewModel ChipsGraph
        {
            get => _chipsGraph;
            set { _chipsGraph = value; RaisePropertyChanged(nameof(ChipsGraph)); }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { _isLoading = value; RaisePropertyChanged(nameof(IsLoading)); }
        }

        private static GraphViewModel GetGraph(List<PlayerTournamentSummary> summaries, Currencies currency,
            out TournamentWinGraphSummary summary)
        {
            TournamentInfoRepository tournamentInfoRepository = global::Common.Workflow.Get<TournamentInfoRepository>();
            // Blocks until the repository has loaded, so each Get below looks tournament info up
            // in a loaded repository.
            tournamentInfoRepository.WaitUntilLoaded();

            // Each summary is paired with the repository's info for its TournamentId before the
            // helper computes points, grid lines, ranges and the out summary.
            TournamentWinningsGraphViewData viewData = TournamentsWinningsGraphHelper.GetViewData(
                summaries.Select(h => new Tuple<PlayerTournamentSummary, Poker.TournamentInfo>(
                    h, tournamentInfoRepository.Get(h.TournamentId))).ToList(), currency,
                out summary, 1000);
            
            var lines = new List<GraphLineViewModel>
            {
                new GraphLineViewModel(viewData.Points, "#11bb73",
                    Properties.Poker.NetWon),
            };

            // The horizontal axis spans 0 to the tournament count, and the vertical axis uses the
            // helper's amount range with the currency abbreviation as its label.
            return new GraphViewModel(lines, viewData.VerticalGridLines,
                viewData.HorizontalGridLines, Properties.Poker.Tournaments,
                currency.ToAbbreviation(), new Range(0,
                    viewData.TournamensCount), viewData.AmountRange);
        }

        public async Task LoadAsync()
        {
            await Task.Factory.StartNew(Load);
        }

        public void Load()
        {
            IsLoading = true;

            if (Options.IsHandWinningsMode)
            {
                var chipsGraphOptions = Options.GetModel();
                // Uses the cached list if present; otherwise invokes the factory once and caches
                // its result; with no factory, or a null result, an empty list is cached so the
                // graph builds with no hands.
                List<HandRecord> reportHandDatas = _reportHandDatas
                                                       ?? (_reportHandDatas = _getReportHandDatas?.Invoke()
                                                                             ?? new List<HandRecord>());
                ChipsGraph = WinGraphReportViewModel.GetGraph(chipsGraphOptions, reportHandDatas, out var chipsGraphSummary);
                ChipsGraphSummary = chipsGraphSummary;
            }
            else
            {
                Graph = GetGraph(_summaries, _currency, out var summary);
                Summary = summary;
            }

            IsLoading = false;
        }

        public void Reload()
        {
            Load();
        }

        private async void OnGraphOptionsChanged()
        {
            WinGraphOptions graphOptions = Options.GetModel();
            // Returns before saving or reloading when the options show no graph.
            if (!graphOptions.IsAnyGraphShown())
                return;

            // Only currency units update _currency, so switching to a non-currency unit keeps the
            // last currency for the tournament graph.
            if (graphOptions.AmountUnits.IsCurrency())
                _currency = graphOptions.AmountUnits.ToCurrencyOrCatch();

            ConfigWinGraphOptions.Instance.SetOptions(graphOptions, true).Save();

            // A ReloadRequested subscriber takes over reloading; the view model loads itself only
            // when nobody is subscribed.
            if (ReloadRequested != null)
                ReloadRequested();
            else
                await LoadAsync();
        }
    }
}
