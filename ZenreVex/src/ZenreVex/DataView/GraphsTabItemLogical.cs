/*
 * Builds a graphs tab for one player's statistics. The header is a white 22x15 rectangle shaped by
 * a shared, frozen graph icon. The content is either a tournament graph control, fed tournament
 * summaries and report data, or a cash graph control, fed report data only. The constructor stores
 * the data and the tournament flag, and GetRootView builds a new tab from them on every call.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ZenreVex.DataModel;
using Common;
using Microsoft.Win32;
using System.Windows.Shapes;
using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Builds the graphs tab for a player, picking tournament or cash graphs.
    /// </summary>
    public class GraphsTabItemLogical : FrameworkElementLogical
    {
        readonly PlayerStatisticsData _data;
        readonly bool _isTourney;
        /// <summary>
        /// Used as an opacity mask, so the icon's alpha channel cuts the header's white fill into
        /// the icon shape.
        /// </summary>
        public static ImageBrush GraphsIconBrush;

        static GraphsTabItemLogical()
        {
            // The icon brush is shared by all tabs; freezing it makes it read-only and usable
            // across threads.
            GraphsIconBrush = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/AltaNor/graph_22x15.png")));
            GraphsIconBrush.Freeze();
        }

        public GraphsTabItemLogical(PlayerStatisticsData psd, bool isTourney)
        {
            _data = psd;
            _isTourney = isTourney;
        }

        public override FrameworkElement GetRootView()
        {
            // Both branches are cast to MaterialTabControl so the conditional has a single type
            // before AlignTopLeft is applied.
            return new TabItem()
            {
                Header = new Rectangle
                {
                    Fill = Brushes.White,
                    OpacityMask = GraphsIconBrush,
                    Width = 22,
                    Height = 15
                },
                Padding = new Thickness(8, 4, 8, 4),
                Content = (_isTourney
                ? new TournamentsWinGraphsByPeriod(_data.TournamentSummaries, _data.ReportData) as MaterialBrataRo.MaterialTabControl
                : new CashGraphsByPeriods(_data.ReportData) as MaterialBrataRo.MaterialTabControl).AlignTopLeft()
            };
        }
    }
}
