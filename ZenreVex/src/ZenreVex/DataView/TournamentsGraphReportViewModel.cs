/*
 * Builds the tournament winnings graph for a player's statistics report. Update runs on a
 * background task and holds a lock on the statistics object while it narrows the tournament
 * summaries and per-hand tournament records by the active filter and the date range. It then
 * builds and loads a TournamentsWinGraphViewModel from those lists. After the await it publishes
 * the graph and keeps the hand-data filter's visibility tied to the graph's amount units.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Workflow;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    using System.Collections.Generic;

    public class TournamentsGraphReportViewModel : ReportViewModel {
        private readonly ZenreVex.Poker.Currencies _currency;
        private ZenreVex.DataView.TournamentsWinGraphViewModel _graph;
        /// <summary>
        /// Resolved once from Workflow and used to look up tournament info by TournamentId while
        /// filtering.
        /// </summary>
        private ZenreVex.Database.TournamentInfoRepository _tournamentsInfoRepository;

        public TournamentsGraphReportViewModel(ZenreVex.DataModel.PlayerStatisticsData psd,
            Currencies currency)
            : base(ZenreVex.DataView.ReportTypes.Graphs, true, psd) {
            this._currency = currency;
            this._tournamentsInfoRepository = Workflow.Get<TournamentInfoRepository>();
        }

        public ZenreVex.DataView.TournamentsWinGraphViewModel Graph {
            get { return this._graph; }
            set {
                this._graph = value;
                // Raises the change notification so bindings on Graph switch to the new view
                // model.
                this.RaisePropertyChanged("Graph");
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and must watch IsUpdating and
        /// IsUpdated. If there are no statistics or no summaries, it returns without changing
        /// either flag.
        /// </summary>
        public override async void Update() {
            if (this.PlayerStatistics != null && this.PlayerStatistics.TournamentSummaries != null) {
                this.IsUpdated = false;
                this.IsUpdating = true;
                this.CancellationTokenSource = new CancellationTokenSource();
                var reportFilter = this.FilterState.ActiveFilter;
                // A null filter counts as hitting all tournaments, so the filtered branch below
                // only runs when the filter is not null.
                var hitsAllTournaments = reportFilter?.HitsAllTournaments() ?? true;
                var dateRange = this.DateRangeDialog.GetModel();
                var allTime = dateRange.AllTime;
                var graph = await Task.Factory.StartNew(() => {
                    List<PlayerTournamentSummary> summaries;
                    List<HandRecord> handSummaries;
                    // The lock makes this read of summaries and report data wait for any other
                    // code that locks the same statistics object.
                    lock (this.PlayerStatistics)
                    {
                        // There are three cases. With all tournaments and all time, the sorted
                        // list is used unfiltered. With all tournaments and a date range, only
                        // summaries whose start-to-end span intersects the range are kept.
                        // Otherwise each summary must pass the date test and HitsTournament. For
                        // example, a null filter with a set range takes the second case.
                        summaries = hitsAllTournaments
                            ? allTime
                                ? this.PlayerStatistics.TournamentSummaries.GetAllSummariesSorted()
                                : this.PlayerStatistics.TournamentSummaries.GetAllSummariesSorted()
                                    .Where(s => dateRange.Intersects(s.DateStart, s.DateEnd)).ToList()
                            : this.PlayerStatistics.TournamentSummaries.GetAllSummariesSorted()
                                .Where(s => (allTime || dateRange.Intersects(s.DateStart, s.DateEnd))
                                    && reportFilter.HitsTournament(s,
                                        this._tournamentsInfoRepository.Get(s.TournamentId))).ToList();

                        // Each hand record must have its timestamp in range, pass the hand-data
                        // filter and, unless all tournaments are hit, pass the tournament info
                        // filter. If ReportData or TourneysDatas is null, the list is null.
                        if (!(reportFilter?.HitsAllHands() ?? true))
                        {
                            handSummaries =
                                this.PlayerStatistics.ReportData?.TourneysDatas?.Where(s =>
                                    (allTime || dateRange.Hits(s.Timestamp))
                                    && reportFilter.ReportHandDataFilter.Hits(s)
                                    && (hitsAllTournaments || reportFilter.TournamentInfoFilter.Hits(
                                        this._tournamentsInfoRepository.Get(s.TournamentId)))).ToList();
                        }
                        else if(!allTime) {
                            handSummaries =
                                this.PlayerStatistics.ReportData?.TourneysDatas?.Where(s =>
                                    dateRange.Hits(s.Timestamp)).ToList();
                        }
                        else {
                            // With no hand filter and all time, every hand record is kept.
                            handSummaries = this.PlayerStatistics.ReportData?.TourneysDatas?.ToList();
                        }
                    }

                    // The graph is loaded inside the task, so Load runs off the calling thread.
                    var graphViewModel = new ZenreVex.DataView.TournamentsWinGraphViewModel(summaries, handSummaries, this._currency);
                    graphViewModel.Load();
                    return graphViewModel;
                });

                this.Graph = graph;

                // The hand-data filter is shown only when amounts are in big blinds or chips; any
                // other unit hides it.
                this.FilterState.ReportFilter.IsReportHandDataFilterVisibble =
                    this.Graph.Options.AmountUnits == AmountUnits.BigBlind ||
                    this.Graph.Options.AmountUnits == AmountUnits.Chip;

                // This keeps the visibility in step when graph options change, and each Update
                // attaches a handler to the new graph.
                this.Graph.Options.GraphOptionsChanged += () =>
                {
                    this.FilterState.ReportFilter.IsReportHandDataFilterVisibble =
                        this.Graph.Options.AmountUnits == AmountUnits.BigBlind ||
                        this.Graph.Options.AmountUnits == AmountUnits.Chip;
                }; 
                this.IsUpdating = false;
                this.IsUpdated = true;
            }
        }
    }
}
