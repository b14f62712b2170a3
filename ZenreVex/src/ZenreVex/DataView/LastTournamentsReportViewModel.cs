/*
 * Builds the last-tournaments report. On Update it walks the player's tournament summaries, newest
 * first, on a worker thread. It keeps those whose tournament info is found and that pass the
 * active filter and date range, then publishes the rows along with accumulated win totals and a
 * rebuy count. Selecting a row builds a hands view from the report's tournament hand data for that
 * tournament. Two export paths collect hand sequence numbers, from every row or from one row, and
 * pass them to an export dialog helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using Microsoft.Practices.Prism;
using ZenreVex.Common;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.Database.Providers;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class LastTournamentsReportViewModel : ReportViewModel
    {
        private readonly TournamentInfoRepository tir = Workflow.Get<TournamentInfoRepository>();
        private readonly IPlayersProvider players;
        private ObservableCollection<LastTournamentsReportRow> rows = new ObservableCollection<LastTournamentsReportRow>();
        private ListCollectionView rowsView;
        private TournamentsWinData summary;
        private Currencies totalCurrency = Config.ConfigCurrencies.I.MainCurrency;
        private int totalRebuysCount;
        private HandsTabsViewModel hands;
        private LastTournamentsReportRow selectedRow;
        private RelayCommand<LastTournamentsReportRow> exportHandsFromRow;
        public IPlayersProvider Players { get { return players; } }

        public LastTournamentsReportViewModel(IPlayersProvider players, PlayerStatisticsData psd = null)
             : base(ReportTypes.LastTournaments, true, psd)
        {
            this.players = players;
            // The view wraps the collection present at this point, so Update clears and refills
            // that same collection rather than assigning a new one.
            RowsView = new ListCollectionView(Rows);
            // The report filter may be absent. When it exists, its hand-data section is hidden and
            // the table-size option of the tournament-info filter is shown.
            if (FilterState.ReportFilter != null)
            {
                FilterState.ReportFilter.IsReportHandDataFilterVisibble = false;
                FilterState.ReportFilter.TournamentInfoFilter.IsTournamentInfoTableSizeFitlerVisibile = true;
            }
            ExportHandsFromRowCommand = new RelayCommand<LastTournamentsReportRow>(ExportHandsFromRow);
        }

        public ObservableCollection<LastTournamentsReportRow> Rows
        {
            get { return rows; }
            set
            {
                rows = value; RaisePropertyChanged("Rows");
            }
        }
        public ListCollectionView RowsView
        {
            get { return rowsView; } set { rowsView = value; RaisePropertyChanged("RowsView"); }
        }

        public TournamentsWinData Summary { get { return summary; } set { summary = value; RaisePropertyChanged("Summary"); } }
        public Currencies SummaryCurrency { get { return totalCurrency; } set { totalCurrency = value; RaisePropertyChanged("SummaryCurrency"); } }
        public int TotalRebuysCount { get { return totalRebuysCount; } set { totalRebuysCount = value; RaisePropertyChanged("TotalRebuysCount"); } }
        public HandsTabsViewModel Hands { get { return hands; } set { hands = value; RaisePropertyChanged("Hands"); } }
        public LastTournamentsReportRow SelectedRow {
            get => selectedRow;
            set {
                selectedRow = value;
                RaisePropertyChanged(nameof(SelectedRow));
                // Setting null keeps the previous Hands. Only a real selection rebuilds it, and
                // allHands stays null if the report data or its tournament hand list is missing.
                if (value != null) {
                    var allHands = PlayerStatistics.ReportData?.TourneysDatas?.Where(h => h.TournamentId == value.TournamentInfo.Id).ToList();
                    Hands = new HandsTabsViewModel(
                                allHands,
                                new FirstHitePlayerProvider(Players),
                                PlayerStatistics,
                                new BigPotPolicyTournaments());
                }
            }
        }

        public ICommand ExportAllHandsCommand {
            get {
                // Each read of this property creates a new command instance.
                return new RelayCommand(ExportAllHands);
            }
        }

        public RelayCommand<LastTournamentsReportRow> ExportHandsFromRowCommand { get => exportHandsFromRow; set => exportHandsFromRow = value; }

        public override async void Update()
        {
            // Without tournament summaries nothing is touched, so the busy flags keep their
            // previous values.
            if (PlayerStatistics?.TournamentSummaries == null)
                return;

            IsUpdated = false;
            IsUpdating = true;
            // Clearing the selection here does not rebuild Hands, because the setter skips null.
            SelectedRow = null;

            // The source is replaced before the worker starts, so the token read inside the worker
            // and the check after the await refer to this run's source.
            CancellationTokenSource = new CancellationTokenSource();
            TournamentsWinData summary = null;
            var totalRebuys = 0;

            var ret = await System.Threading.Tasks.Task<List<LastTournamentsReportRow>>.Factory.StartNew(() =>
            {
                // Summaries are read under a lock on the statistics object, so other code that
                // locks the same object cannot run at the same time.
                lock (PlayerStatistics)
                    return this.GetRows(PlayerStatistics.TournamentSummaries.GetAllSummartiesSortedDescending(), DateRangeDialog.GetModel(), CancellationTokenSource.Token, FilterState.ActiveFilter, out summary, out totalRebuys).ToList();
            });
          
            // Results are published only when the run was not cancelled. The busy flags below are
            // reset either way.
            if (ret != null && !CancellationTokenSource.IsCancellationRequested)
            {
                Rows.Clear();
                Rows.AddRange(ret);
                Summary = summary;
                SummaryCurrency = summary.Currency;
                TotalRebuysCount = totalRebuys;
            }
            IsUpdating = false;
            IsUpdated = true;
        }

        private List<LastTournamentsReportRow> GetRows(IEnumerable<PlayerTournamentSummary> tournamentSummaries, ReportDateRange dateRange, CancellationToken cancellationToken, ReportFilter filter, out TournamentsWinData summary, out int rebuysCount)
        {
            var resultRows = new List<LastTournamentsReportRow>();
            summary = new TournamentsWinData();
            rebuysCount = 0;
            // A null filter counts as matching everything. A filter that reports it hits all
            // tournaments also lets the loop skip the per-tournament check.
            bool filterHitsAll = filter?.HitsAllTournaments() ?? true;
            foreach (var ts in tournamentSummaries)
            {
                // Cancellation discards any rows gathered so far.
                if (cancellationToken.IsCancellationRequested)
                    return null;
                var ti = tir.Get(ts.TournamentId);
                // A summary whose tournament info is not found is left out of the rows, the totals
                // and the rebuy count.
                if (ti == null)
                    continue;
                if (!filterHitsAll && !filter.HitsTournament(ts, ti))
                    continue;
                // A tournament passes when its start-to-end span intersects the chosen range, as
                // decided by the range model.
                if (!dateRange.Intersects(ts.DateStart, ts.DateEnd))
                    continue;

                // Totals are accumulated in the configured main currency, whatever the
                // tournament's own currency is.
                summary.Add(ts, ti, Config.ConfigCurrencies.I.MainCurrency);
                rebuysCount += ts.RebuysCount;
                // A null net-won value is shown as 0 in the row.
                resultRows.Add(new LastTournamentsReportRow() { Summary = ts, TournamentInfo = ti, Type = TournamentType.FromTournamentInfo(ti), NetWon = ts.NetWon(ti) ?? 0, ChipEV = ts.ChipEV });
            }
            return resultRows;
        }

        private async void ExportAllHands()
        {
            // Exports nothing when there is no tournament hand data to draw from.
            if (PlayerStatistics?.ReportData?.TourneysDatas == null)
                return;
            var helper = new ExportHandsHelper();
            var tournamentSummaryRepository = Workflow.Get<TournamentSummaryRepository>();
            // SelectMany flattens each row's hand sequence numbers into one sequence, which is
            // passed to the export helper.
            await helper.ExportWithDialog(Rows.SelectMany(SelectAllHandIds), tournamentSummaryRepository, true);
        }

        private async void ExportHandsFromRow(LastTournamentsReportRow row) {
            // A null row or missing hand data exits without opening the dialog.
            if (row == null || PlayerStatistics?.ReportData?.TourneysDatas == null)
                return;
            var helper = new ExportHandsHelper();
            var tournamentSummaryRepository = Workflow.Get<TournamentSummaryRepository>();
            await helper.ExportWithDialog(row.GetReportHandDatas(PlayerStatistics.ReportData.TourneysDatas).Select(td => td.Sequence), tournamentSummaryRepository, true);
        }

        /// <summary>
        /// Reads ReportData without a null check; its caller, ExportAllHands, checks it first.
        /// </summary>
        private IEnumerable<int> SelectAllHandIds(LastTournamentsReportRow row) {
            return row.GetReportHandDatas(PlayerStatistics.ReportData.TourneysDatas).Select(th => th.Sequence);
        }
    }
}
