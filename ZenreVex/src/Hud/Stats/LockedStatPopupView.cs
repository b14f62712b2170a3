using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a stat popup shows while the program runs as its free version: the stat's name and
    /// sample, and where the full version is had, instead of the stat's breakdown.
    /// </summary>
    public class LockedStatPopupView : Border
    {
        public LockedStatPopupView(int filterId, StatisticsViewData data, ViewState context)
        {
            var statData = data?.GameTypeStatData?.GetStatData(filterId);
            var panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock
            {
                Text = filterId.GetFilter()?.Name,
                Foreground = Brushes.White,
                FontWeight = FontWeights.Bold
            });
            if (statData != null)
                panel.Children.Add(new TextBlock { Text = $"({statData.Opportunities})", Foreground = Brushes.Gray });
            panel.Children.Add(new TextBlock
            {
                Text = ZenreVex.Properties.License.CalsaLiaFreeVersion,
                Foreground = Brushes.White,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 300,
                Margin = new Thickness(0, 8, 0, 0)
            });
            Background = new SolidColorBrush(Color.FromRgb(0x1F, 0x1F, 0x1F));
            Child = panel;
        }
    }
}
