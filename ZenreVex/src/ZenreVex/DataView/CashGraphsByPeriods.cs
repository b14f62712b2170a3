using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using MaterialBrataRo;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tabbed cash win graphs for all time and the last six, three and one months (182, 92 and 31
    /// days, as for tournaments); a tab is added only when its period holds hands.
    /// </summary>
    public class CashGraphsByPeriods : MaterialTabControl
    {
        private readonly Lazy<Style> m_PopupStyle = new Lazy<Style>(
            () => (Style)Application.Current.FindResource("ManualPopupStyle"));

        public CashGraphsByPeriods(PlayerReportData playerReportData)
        {
            List<HandRecord> hands;
            // CashDatas may be changed by other threads, so it is copied under its lock.
            lock (playerReportData.LockObject)
            {
                hands = playerReportData.CashDatas.ToList();
            }

            Background = "#2c2c2c".ToBrush();
            Style = m_PopupStyle.Value;
            MinWidth = 800;
            MinHeight = 600;

            var now = DateTime.Now;
            AddTab(Properties.Common.AllTime, hands);
            AddTab(Properties.Common.SixMonths, hands.Where(h => (now - h.Timestamp).TotalDays < 182).ToList());
            AddTab(Properties.Common.ThreeMonths, hands.Where(h => (now - h.Timestamp).TotalDays < 92).ToList());
            AddTab(Properties.Common.LastMonth, hands.Where(h => (now - h.Timestamp).TotalDays < 31).ToList());
        }

        private void AddTab(string header, List<HandRecord> hands)
        {
            if (hands.Count == 0)
                return;

            var viewModel = new WinGraphReportViewModel(hands, false);
            var graphView = new WinGraphView();
            // The graph exists only once the view model has loaded.
            graphView.SetBinding(FrameworkElement.DataContextProperty, new Binding(nameof(WinGraphReportViewModel.Graph)) { Source = viewModel });
            Items.Add(new TabItem
            {
                Header = header,
                Content = new LoadingControl
                {
                    Content = graphView,
                    IRequireLoad = viewModel
                }.WithMargin(20, 20, 20, 20)
            });
        }
    }
}
