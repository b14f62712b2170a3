/*
 * Builds a tournament winnings report with one row per group and overall totals. Update runs
 * GetRows on a background task while holding a lock on PlayerStatistics. GetRows filters each
 * tournament summary by the active filter, the date range and the group policy, then folds it into
 * its group's row and into the overall winnings and places totals. The rows are shown through a
 * sorted ListCollectionView. Selecting a row rebuilds a graph from that row's tournament ids, and
 * the row commands export or show the hands behind a row, so they work on whatever Update last
 * produced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using Microsoft.Practices.Prism;

namespace ZenreVex.DataView
{
    public class TournamentWinningsReportViewModel : ReportViewModel
    {
        /// <summary>
        /// Maps each summary and its tournament info to a group object that becomes the row title;
        /// a null group drops the summary from rows and totals.
        /// </summary>
        private readonly ITournamentSummaryGroupPolicy groupPolicy;
        public Common.IPlayersProvider Players { get; set; }
        public IReportRowTitleConverter IReportRowTitleConverter { get; set; }
        public Common.ICustomSorter FirstColumnSorter { get; set; }
        public string FirstColumnHeader { get; set; }

        /// <summary>
        /// Taken once from Workflow at construction; GetRows looks up the tournament info for every
        /// summary here and skips summaries with no info.
        /// </summary>
        private Database.TournamentInfoRepository tournamentInfoRepository = global::Common.Workflow.Get<Database.TournamentInfoRepository>();

        private ObservableCollection<TournamentWinningsRow> rows = new ObservableCollection<TournamentWinningsRow>();
        private ListCollectionView rowsView;
        private DataModel.TournamentsWinData taourSummary;
        private DataModel.TournamentsPlacesData placesSummary;

        public TournamentWinningsReportViewModel(ReportTypes reportType, DataModel.PlayerStatisticsData psd, Common.IPlayersProvider players
           , ITournamentSummaryGroupPolicy groupPolicy
           , IReportRowTitleConverter reportRowTitleConverter
           , Common.ICustomSorter firstColumnSorter) 
            : base(reportType, true,  psd)
        {
            this.groupPolicy = groupPolicy;
            Players = players;
            IReportRowTitleConverter = reportRowTitleConverter;
            FirstColumnSorter = firstColumnSorter;

            // The view wraps the collection held at this moment; Update clears and refills that
            // same collection rather than replacing it, so the view keeps tracking it.
            RowsView = new ListCollectionView(Rows);
            FirstColumnHeader = reportType.GetFirstColumnHeader();

            // Only when a report filter exists: this report hides the hand-data filter and shows
            // the tournament table-size filter.
            if (FilterState.ReportFilter != null)
            {
                FilterState.ReportFilter.IsReportHandDataFilterVisibble = false;
                FilterState.ReportFilter.TournamentInfoFilter.IsTournamentInfoTableSizeFitlerVisibile = true;
            }
            // A custom sorter takes precedence; without one, rows are sorted by Title, descending.
            if (firstColumnSorter != null) 
            {
                RowsView.CustomSort = firstColumnSorter;
            }
            else
            {
                RowsView.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Descending));
            }
            ExportHandsFromRowCommand = new RelayCommand<TournamentWinningsRow>(Export);
            ShowHandsCommand = new RelayCommand<TournamentWinningsRow>(ShowHands);
        }

        public ObservableCollection<TournamentWinningsRow> Rows
        {
            get => rows;
            set
            {
                rows = value;
                RaisePropertyChanged("Rows");
            }
        }

        public ListCollectionView RowsView
        {
            get => rowsView;
            set
            {
                rowsView = value;
                RaisePropertyChanged("RowsView");
            }
        }

        public DataModel.TournamentsWinData Summary
        {
            get => taourSummary;
            set
            {
                taourSummary = value;
                RaisePropertyChanged("Summary");
            }
        }


        public DataModel.TournamentsPlacesData PlacesSummary
        {
            get => placesSummary;
            set
            {
                placesSummary = value;
                RaisePropertyChanged("PlacesSummary");
            }
        }

        /// <summary>
        /// Overall totals always use the configured main currency, while a single row may use its
        /// group's own currency.
        /// </summary>
        public Poker.Currencies SummaryCurrency => Config.ConfigCurrencies.I.MainCurrency;

        private TournamentWinningsRow selectedRow;
        public TournamentWinningsRow SelectedRow
        {
            get => selectedRow;
            set
            {
                // Assigning the same row again still raises the change notification but does not
                // rebuild the graph.
                var changed = !ReferenceEquals(selectedRow, value);
                selectedRow = value;
                RaisePropertyChanged("SelectedRow");
                if (changed)
                {
                    UpdateSelectedRowGraph(value);
                }
            }
        }

        private TournamentsWinGraphViewModel selectedRowGraph;
        public TournamentsWinGraphViewModel SelectedRowGraph 
        {
            get => selectedRowGraph;
            set
            {
                selectedRowGraph = value;
                RaisePropertyChanged("SelectedRowGraph");
            }
        }

        /// <summary>
        /// Gathers the hand ids of every current row through GetHandsIds and hands them to the
        /// export dialog; the SelectMany is lazy, so ids are read when the exporter enumerates
        /// them.
        /// </summary>
        public ICommand ExportAllHandsCommand => new RelayCommand(async () =>
        {
            var ids = Rows.SelectMany(h => GetHandsIds(h));

            var csvExporter = new Database.ExportHandsHelper();
            await csvExporter.ExportWithDialog(ids, global::Common.Workflow.Get<Database.Providers.TournamentSummaryRepository>(), true);
        });

        public RelayCommand<TournamentWinningsRow> ExportHandsFromRowCommand { get; set; }
        public RelayCommand<TournamentWinningsRow> ShowHandsCommand { get; set; }

        public override async void Update()
        {
            // With no summaries the method returns at once and leaves the IsUpdated and IsUpdating
            // flags as they were.
            if (PlayerStatistics?.TournamentSummaries == null)
            {
                return;
            }
            IsUpdated = false;
            IsUpdating = true;
            SelectedRow = null;
            // A fresh token source for each run; GetRows checks it before each summary and returns
            // null when cancelled.
            CancellationTokenSource = new CancellationTokenSource();

            DataModel.TournamentsWinData summary = null;
            // This local shadows the property of the same name, which is why the assignment below
            // goes through this.
            DataModel.TournamentsPlacesData PlacesSummary = null;
            List<TournamentWinningsRow> rws = null;
            await Task.Factory.StartNew(() =>
            {
                // The same lock is taken by UpdateSelectedRowGraph, so building a graph and
                // rebuilding rows never read PlayerStatistics at once.
                lock (PlayerStatistics)
                {
                    rws = GetRows(PlayerStatistics.TournamentSummaries, CancellationTokenSource.Token, DateRangeDialog.GetModel(), groupPolicy, out summary, out PlacesSummary);
                }
            }
            );
            // A cancelled run yields null, so the previous rows, Summary and PlacesSummary stay on
            // screen.
            if (rws != null)
            {
                Rows.Clear();
                Rows.AddRange(rws);
                Summary = summary;
                this.PlacesSummary = PlacesSummary;
            }
            IsUpdating = false;
            IsUpdated = true;
        }

        private List<TournamentWinningsRow> GetRows(DataModel.PlayerTournamentSummaries summaries, CancellationToken token, ReportDateRange dateRange
            , ITournamentSummaryGroupPolicy groupPolicy
            , out DataModel.TournamentsWinData summary
            , out DataModel.TournamentsPlacesData placesSummary)
        {
            // Keyed by the group object, so groups that compare equal share one row; the view
            // sorts the rows afterwards, so their order in this dictionary does not matter.
            var groupedRows = new Dictionary<object, TournamentWinningsRow>();
            summary = new DataModel.TournamentsWinData();
            placesSummary = new DataModel.TournamentsPlacesData();
            var f = FilterState.ActiveFilter;
            // Without an active filter, or with one that hits every tournament, the per-tournament
            // filter check below is skipped.
            var all = f?.HitsAllTournaments() ?? true;

            foreach (var s in summaries.GetAllSummariesSorted())
            {
                if(token.IsCancellationRequested)
                {
                    return null;
                }
                var tournament = tournamentInfoRepository.Get(s.TournamentId);
                // Summaries with a negative place are left out of both the rows and the totals.
                if (tournament == null || s.Place < 0)
                {
                    continue;
                }
                if (!all && !f.HitsTournament(s, tournament))
                {
                    continue;
                }
                if(!dateRange.Intersects(s.DateStart, s.DateEnd))
                {
                    continue;
                }
                var group = groupPolicy.GetGroup(s, tournament);
                if(group == null)
                {
                    continue;
                }
                // For example, a group carrying its own currency has its row's winnings added in
                // that currency; any other group uses the main currency.
                var rowCurrency = group is IHasCurrency ? group.Cast<IHasCurrency>().Currency : Config.ConfigCurrencies.I.MainCurrency;
                TournamentWinningsRow row = null;
                // The first summary of a group creates the row; later ones append their id,
                // winnings and place, so three summaries in one group give one row with three ids
                // and three places.
                if (groupedRows.TryGetValue(group, out row))
                {
                    row.TounamentsIds.Add(s.TournamentId);
                    row.WinningsData.Add(s, tournament, rowCurrency);
                    row.PlacesData.AddPlace(s.Place);
                }
                else
                {
                    groupedRows.Add(group, new TournamentWinningsRow()
                    {
                        Title = group,
                        TounamentsIds = new List<long> { s.TournamentId },
                        WinningsData = new DataModel.TournamentsWinData().Add(s, tournament, rowCurrency),
                        Currency = rowCurrency,
                        PlacesData = new DataModel.TournamentsPlacesData().AddPlace(s.Place)
                    });
                }
                // Totals gather every summary that passed all checks, whatever row it went to.
                placesSummary.AddPlace(s.Place);
                summary.Add(s, tournament, SummaryCurrency);
            }
            return groupedRows.Values.ToList();
        }

        /// <summary>
        /// Ignores a null row; otherwise exports the row's hand ids through the same dialog as the
        /// export-all command.
        /// </summary>
        private async void Export(TournamentWinningsRow hds)
        {
            if (hds == null)
            {
                return;
            }
            var csvExporter = new Database.ExportHandsHelper();
            await csvExporter.ExportWithDialog(GetHandsIds(hds), global::Common.Workflow.Get<Database.Providers.TournamentSummaryRepository>(), true);
        }

        /// <summary>
        /// Opens a window centred at the mouse listing the row's hands, narrowed by the active
        /// filter when there is one.
        /// </summary>
        private void ShowHands(TournamentWinningsRow hds)
        {
            if (hds != null){
                var p = new HandsTabsWindow()
                {
                    DataContext = new HandsTabsViewModel(hds.GetReportHandDatas(PlayerStatistics.ReportData, FilterState?.ActiveFilter).ToList()
                  , new HandList.FirstHitePlayerProvider(Players), PlayerStatistics, null)
                }.SetOpenInCenterMouse();
                p.Show();
            }
        }

        /// <summary>
        /// Looks up a player's tournament summary by tournament id; used to collect the summaries
        /// for the selected row's graph.
        /// </summary>
        private DataModel.PlayerTournamentSummary GetSummary(long h)
        {
            return PlayerStatistics.TournamentSummaries.GetSummary(h);
        }

        /// <summary>
        /// A null row or one without tournament ids clears the graph instead.
        /// </summary>
        private async void UpdateSelectedRowGraph(TournamentWinningsRow row)
        {
            if (row != null && row.TounamentsIds.Count > 0)
            {
                lock (PlayerStatistics)
                {
                    // The id set narrows the report's tourney data to this row; when ReportData is
                    // null, the graph receives null tourney data.
                    var ids = row.TounamentsIds.ToHashSet();
                    var summaries = row.TounamentsIds.Select(GetSummary).ToList();
                    var tourneysDatas = PlayerStatistics.ReportData?.TourneysDatas.Where(h => ids.Contains(h.TournamentId)).ToList();
                    SelectedRowGraph = new TournamentsWinGraphViewModel(summaries, tourneysDatas, row.Currency, null);
                }
               // Loading runs after the lock is released, because an await cannot sit inside a
               // lock block.
               await SelectedRowGraph.LoadAsync();
            }
            else
            {
                SelectedRowGraph = null;
            }
        }

        /// <summary>
        /// Shared by both export commands: the row's hand ids from the report data, narrowed by the
        /// active filter.
        /// </summary>
        private IEnumerable<int> GetHandsIds(TournamentWinningsRow row)
        {
            return row.GetHandsIds(PlayerStatistics.ReportData, FilterState?.ActiveFilter);
        }
    }
}
