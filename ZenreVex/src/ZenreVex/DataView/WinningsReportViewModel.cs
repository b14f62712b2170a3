/*
 * Builds a winnings report by grouping hand records into rows through a group policy, and adds a
 * summary over the same hands. Update runs GetRows on a background task while holding a lock on
 * PlayerStatistics, then refills Rows, which the sorted RowsView wraps. Changing SelectedRow
 * rebuilds a graph view model from that row's hand records. The commands either export the
 * Sequence values of the hands or open a window that lists a row's hands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism;
using Placeholders;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Database.Providers;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView
{
    public class WinningsReportViewModel : ReportViewModel
    {
        private ICustomSorter _firstColumnSorter;
        private IPlayersProvider _players;
        private readonly IReportGroupPolicy reportGroupPolicy;
        private string _firstColumnHeader;
        /// <summary>
        /// Created at field initialisation so the constructor can wrap this same instance in
        /// RowsView. Update clears and refills it rather than replacing it, so the view keeps
        /// tracking it.
        /// </summary>
        private ObservableCollection<WinningsReportRow> _rows = new ObservableCollection<WinningsReportRow>();
        private ListCollectionView _rowsView;
        private WinningsData _summary;
        private IReportRowTitleConverter _iReportRowTitleConverter;
        private WinningsReportRow _selectedRow;
        private WinGraphReportViewModel _selectedRowGraph;
        private global::Common.RelayCommand<WinningsReportRow> _exportHandsFromRowCommand;
        private global::Common.RelayCommand<WinningsReportRow> _showHandsCommand;

        public ICustomSorter FirstColumnSorter
        {
            get { return _firstColumnSorter; }
            set { _firstColumnSorter = value; }
        }

        public IPlayersProvider Players
        {
            get { return _players; }
            set { _players = value; }
        }

        public string FirstColumnHeader
        {
            get { return _firstColumnHeader; }
            set { _firstColumnHeader = value; }
        }

        public WinningsReportViewModel(
            ReportTypes reportType,
            IReportGroupPolicy iReportGroupPolicy,
            ICustomSorter firstColumnSorter,
            bool isTourney,
            IPlayersProvider players,
            PlayerStatisticsData psd = null,
            IReportRowTitleConverter iReportRowTitleConverter = null)
            : base(reportType, isTourney, psd)
        {
            this.FirstColumnSorter = firstColumnSorter;
            this.Players = players;
            this.IReportRowTitleConverter = iReportRowTitleConverter;

            this.reportGroupPolicy = iReportGroupPolicy;
            this.FirstColumnHeader = reportType.GetFirstColumnHeader();

            RowsView = new ListCollectionView(this.Rows);

            // The sorter object must also implement System.Collections.IComparer, or this cast
            // throws InvalidCastException. With no sorter, rows sort by Title in descending order.
            if (firstColumnSorter != null)
                RowsView.CustomSort = (System.Collections.IComparer)firstColumnSorter;
            else
                RowsView.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Descending));

            this.ExportHandsFromRowCommand = new global::Common.RelayCommand<WinningsReportRow>(ExportHandsFromRow);
            this.ShowHandsCommand = new global::Common.RelayCommand<WinningsReportRow>(ShowHands);

            // Sets a flag on the shared filter state in the base class. The constructor finishes
            // by setting it on every instance.
            this.FilterState.ReportFilter.IsReportHandDataFilterVisibble = true;
        }

        public ObservableCollection<WinningsReportRow> Rows
        {
            get { return _rows; }
            set
            {
                _rows = value;
                this.RaisePropertyChanged("Rows");
            }
        }

        public ListCollectionView RowsView
        {
            get { return _rowsView; }
            set
            {
                _rowsView = value;
                this.RaisePropertyChanged("RowsView");
            }
        }

        public WinningsData Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                this.RaisePropertyChanged("Summary");
            }
        }

        public IReportRowTitleConverter IReportRowTitleConverter
        {
            get { return _iReportRowTitleConverter; }
            set
            {
                _iReportRowTitleConverter = value;
                this.RaisePropertyChanged("IReportRowTitleConverter");
            }
        }

        public WinningsReportRow SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // The graph is rebuilt only when the value actually differs. Setting the same row
                // again still raises the notification but does not reload the graph.
                var isChanged = _selectedRow != value;
                _selectedRow = value;
                this.RaisePropertyChanged("SelectedRow");

                if(isChanged)
                    RefreshSelectedRowGraph(value);
            }
        }

        public WinGraphReportViewModel SelectedRowGraph
        {
            get { return _selectedRowGraph; }
            set
            {
                _selectedRowGraph = value;
                this.RaisePropertyChanged("SelectedRowGraph");
            }
        }

        public ICommand ExportAllHandsCommand => new global::Common.RelayCommand(this.ExportAllHands);

        public global::Common.RelayCommand<WinningsReportRow> ExportHandsFromRowCommand
        {
            get { return _exportHandsFromRowCommand; }
            set { _exportHandsFromRowCommand = value; }
        }

        public global::Common.RelayCommand<WinningsReportRow> ShowHandsCommand
        {
            get { return _showHandsCommand; }
            set { _showHandsCommand = value; }
        }

        #region Public methods

        /// <summary>
        /// Returns without touching the progress flags when there is no report data. The selection
        /// and graph are cleared first, so no graph stays bound to a row that is about to be
        /// removed.
        /// </summary>
        public override async void Update()
        {
            if (this.PlayerStatistics?.ReportData == null) return;
            
            this.IsUpdated = false; this.IsUpdating = true;
            this.SelectedRowGraph = null;
            this.SelectedRow = null;
            // A new token source is created on each run, and GetRows polls its token once per
            // hand. If it is cancelled, GetRows returns null: the old rows and summary stay in
            // place, but the flags are still reset.
            CancellationTokenSource = new CancellationTokenSource();
            WinningsData summary = null;

            var rows = await Task.Factory.StartNew(() =>
            {
                // The whole row build runs under this lock, so other code that locks
                // PlayerStatistics waits until grouping is done.
                lock (this.PlayerStatistics)
                {
                    return GetRows(PlayerStatistics.ReportData, CancellationTokenSource.Token, DateRangeDialog.GetModel(), this.reportGroupPolicy, out summary);
                }
            });

            // Rows is refilled only after the awaited task completes, so the clear and add happen
            // back on the context that called Update, not on the worker thread.
            if (rows != null)
            {
                this.Rows.Clear();
                this.Rows.AddRange(rows);
                this.Summary = summary;
            }

            this.IsUpdating = false;
            this.IsUpdated = true;
        }

        #endregion

        #region Privates methods

        /// <summary>
        /// The graph is assigned before LoadAsync is awaited, so bindings see the new object while
        /// it is still loading. A null row just clears the graph.
        /// </summary>
        private async void RefreshSelectedRowGraph(WinningsReportRow winningsReportRow)
        {
            if (winningsReportRow != null)
            {
                this.SelectedRowGraph = new WinGraphReportViewModel(winningsReportRow.ReportHandDatas, IsTourney);
                await this.SelectedRowGraph.LoadAsync();
            }
            else
                this.SelectedRowGraph = null;
        }

        protected virtual List<WinningsReportRow> GetRows(PlayerReportData playerReportData, CancellationToken cancellationToken, ReportDateRange dateRange, IReportGroupPolicy reportGroupPolicy, out WinningsData summary)
        {
            // The key is whatever object the policy returns, and keys are compared with that
            // object's Equals. For example, hands grouped A, B, A give two rows: A holds two hands
            // and B holds one. The summary receives all three.
            var rows = new Dictionary<object, WinningsReportRow>();
            summary = new WinningsData(IsTourney, ConfigCurrencies.I.MainCurrency);

            var filter = this.FilterState.ActiveFilter;

            // Tournament reports test the whole active filter, while cash reports test only its
            // ReportHandDataFilter part. If that test says every hand passes, or there is no
            // filter, the helper is never built and per-hand filtering is skipped.
            var hitsAllHands = filter == null ||
                               (IsTourney ? filter.HitsAllHands() : filter.ReportHandDataFilter.HitsAllHands());

            var filterHelper = hitsAllHands ? null : new ReportFilterHelper(filter, this.IsTourney, this.PlayerStatistics);

            // Held while the chosen list is enumerated, so it is not read while code that locks
            // this object is changing it.
            lock (playerReportData.LockObject)
            {
                var datas = IsTourney ? playerReportData.TourneysDatas : playerReportData.CashDatas;

                foreach (var reportHandData in datas)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return null;

                    // Checks run in this order: filter, then date range, then group. A hand that
                    // fails any of them is left out of the rows and also out of the summary.
                    if (!hitsAllHands)
                        if (!filterHelper.ProcessReportHandData(reportHandData))
                            continue;

                    if (!dateRange.Hits(reportHandData.Timestamp))
                        continue;

                    // A null group means the policy does not place this hand in any row.
                    var groupName = reportGroupPolicy.GetGroup(reportHandData);
                    if(groupName == null)
                        continue;

                    WinningsReportRow row;
                    if (rows.TryGetValue(groupName, out row))
                    {
                        row.WinningsData.Add(reportHandData);
                        row.ReportHandDatas.Add(reportHandData);
                    }
                    else
                        rows.Add(groupName, new WinningsReportRow
                        {
                            Title = groupName,
                            WinningsData = new WinningsData(reportHandData),
                            ReportHandDatas = new List<HandRecord> { reportHandData }
                        });

                    // Only hands that landed in a row are added, so the summary always equals the
                    // combined contents of all the rows.
                    summary.Add(reportHandData);
                }
            }

            // Dictionary order is not meaningful here. The order shown to the user comes from the
            // sort set on RowsView.
            return rows.Values.ToList();
        }

        private async void ExportAllHands()
        {
            // Reads the current Rows, so the export covers exactly the hands that passed the last
            // Update's filter, date range and grouping.
            var handIds = Rows.SelectMany(x => x.ReportHandDatas.Select(y => y.Sequence)).ToList();

            await new ExportHandsHelper().ExportWithDialog(handIds, Workflow.Get<TournamentSummaryRepository>(), true);
        }

        /// <summary>
        /// Exports only the Sequence values of the given row's hands. A null row does nothing.
        /// </summary>
        private async void ExportHandsFromRow(WinningsReportRow row)
        {
            if (row != null)
            {
                var handIds = row.ReportHandDatas.Select(x => x.Sequence).ToList();

                await new ExportHandsHelper().ExportWithDialog(handIds, Workflow.Get<TournamentSummaryRepository>(), true);
            }
        }

        private void ShowHands(WinningsReportRow row)
        {
            if (row != null)
            {
                // Opens a non-modal window centred on the mouse position. The window's view model
                // gets the row's own hand list and a FirstHitePlayerProvider built around Players.
                var window = WindowPositionHelper.SetOpenInCenterMouse(new HandsTabsWindow
                {
                    DataContext = new HandsTabsViewModel(row.ReportHandDatas,
                        new FirstHitePlayerProvider(this.Players), this.PlayerStatistics)
                });
                window.Show();
            }
        }

        #endregion
    }
}
