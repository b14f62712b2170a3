using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A built report as the range research window shows it: the merged stats of the found
    /// players in the report's popup (its own popup or filter for custom reports), which can also
    /// be opened in a window of its own.
    /// </summary>
    public class RangeReportResultViewModel : ObservableObject
    {
        public RangeReportResultViewModel(RangeReportResult result)
        {
            Result = result;
            var report = result.Header.Report;
            var gameTypeProfile = ConfigGameTypes.I.FindGameTypeProfile(report.GameTypeOptionId);
            StatisticsViewData = new StatisticsViewData
            {
                GameTypeProfile = gameTypeProfile,
                GameTypeStatData = result.Data.StatsData,
                HandsCount = result.Data.StatsData.HandsCount,
                StatData = IsCustomStatMode ? result.Data.StatsData.GetStatData(report.CustomFilter.Id) : null
            };
            StatisticsViewContext = new ViewState
            {
                RangeReport = report,
                PopupProfile = report.IsCustomPopupReport
                    ? new PopupProfile(report.CustomPopup)
                    : report.PopupProfileId.FindEntity<PopupProfile>()
                      ?? ConfigRangeResearch.Instance.ReportPopupProfileId.FindEntity<PopupProfile>()
                      ?? gameTypeProfile?.PopupProfileId.FindEntity<PopupProfile>()
            };
            OpenPopupDetachedCommand = new RelayCommand(() => OpenPopupDetached(StatisticsViewContext));
        }

        public RangeReportResult Result { get; }

        /// <summary>
        /// A custom filter report shows the one stat of its filter, not a popup.
        /// </summary>
        public bool IsCustomStatMode => Result.Header.Report.IsCustomFilterReport;

        public StatisticsViewData StatisticsViewData { get; }

        public ViewState StatisticsViewContext { get; }

        public ICommand OpenPopupDetachedCommand { get; }

        /// <summary>
        /// Opens the result's popup in a window of its own; switching the popup profile there
        /// opens it again with the profile chosen.
        /// </summary>
        public void OpenPopupDetached(ViewState context)
        {
            var observer = new RangeReportDetachedSwitchDialogObserver { RangeReportResultViewModel = this };
            context.SwitchProfileObserver = observer;
            var window = new Window
            {
                Title = Result.Header.Report.Name,
                SizeToContent = SizeToContent.WidthAndHeight,
                Content = new StatisticsViewDataConveter().Convert(new object[] { StatisticsViewData, context }, null, null, null)
            };
            observer.PopupWindow = window;
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, 0, 0).Show();
        }
    }
}
