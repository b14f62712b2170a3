using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;
using ZenreVex.Properties;
using System.Threading;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Base ViewModel for report
	/// </summary>
	public abstract class ReportViewModel : ObservableObject, IReportFiltersStateChangedObserver
	{
		private object myObj = new object();

		private bool isUpdating;

		private bool isUpdated;

		/// <summary>Type of report</summary>
		public ReportTypes Type { get; set; }

		/// <summary>Date range</summary>
		public ReportDateRangeViewModel DateRangeDialog { get; set; }

		/// <summary>Update status</summary>
		public bool IsUpdatingCanceled { get; set; } = false;

		/// <summary>Cancellation token for report updating</summary>
		public CancellationTokenSource CancellationTokenSource = null;

		/// <summary>Is this report for tournaments</summary>
		public bool IsTourney { get; set; }

		/// <summary>Player statistics data</summary>
		public PlayerStatisticsData PlayerStatistics { get; set; }

		/// <summary>Report name</summary>
		public string Name { get; set; }

		/// <summary>
		/// Is data updating
		/// </summary>
		public bool IsUpdating
		{
			get { return isUpdating; }
			set
			{
				isUpdating = value;
				RaisePropertyChanged("IsUpdating");
			}
		}

		/// <summary>
		/// Is data updated
		/// </summary>
		public bool IsUpdated
		{
			get { return isUpdated; }
			set
			{
				isUpdated = value;
				RaisePropertyChanged("IsUpdated");
			}
		}

		/// <summary>Update report</summary>
		public abstract void Update();

		/// <summary>Filter state</summary>
		public ReportFilterStateViewModel FilterState { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="reportType">Report type</param>
		/// <param name="isTourney">Is tourney</param>
		public ReportViewModel(ReportTypes reportType, bool isTourney, PlayerStatisticsData psd)
		{
			// Name and Type come from reportType, so GetName must support every type constructed
			// here or the constructor throws.
			IsTourney = isTourney;
			PlayerStatistics = psd;
			Name = reportType.GetName();
			Type = reportType;
			DateRangeDialog = new ReportDateRangeViewModel(ConfigReports.I.GetDateRange(reportType, isTourney));
			// Subscribing after the dialog is built means the initial range from config does not
			// trigger an update.
			DateRangeDialog.DateRangeChanged += DateRangeDialogDateRangeChanged;

			FilterState = new ReportFilterStateViewModel(ConfigReports.I.GetLastFiltersInfo(reportType, isTourney), this);

			// ReportFilter may be null when no filter info was saved; the tournament filter is
			// shown only for tourney reports.
			if (FilterState.ReportFilter != null)
			{
				FilterState.ReportFilter.IsTournamentInfoFilterVisible = isTourney;
			}
		}

		/// <summary>
		/// The new range is saved to config before reloading, so it persists even if the update is
		/// cancelled.
		/// </summary>
		private void DateRangeDialogDateRangeChanged(ReportDateRange dateRange)
		{
			ConfigReports.I.SetDateRange(Type, dateRange, IsTourney);
			ConfigReports.I.Save();
			// An update still in progress is cancelled before a new one starts, so results from
			// the old range cannot land after the new request.
			if (IsUpdated == false)
			{
				CancelUpdating();
			}

			IsUpdated = false;
			Update();
		}

		/// <summary>
		/// Cancel updating
		/// </summary>
		public void CancelUpdating()
		{
			// Does nothing while no update has created a token source.
			CancellationTokenSource?.Cancel();
		}

		/// <summary>
		/// To string
		/// </summary>
		/// <returns>Report type in string</returns>
		public override string ToString()
		{
			return Type.ToString();
		}

		/// <inheritdoc />
		public void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool requiresDataUpdate = true)
		{
			ConfigReports.I.SetLastFiltersInfo(Type, IsTourney, state);
			ConfigReports.I.Save();

			if (requiresDataUpdate)
			{
				if (IsUpdated == false)
				{
					CancelUpdating();
				}

				IsUpdated = false;
				Update();
			}
		}
	}
}
