using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.Config
{
    /// <summary>
    /// The small "?" mark ConfigAutoView puts after a setting's title; its ToolTip carries the
    /// setting's description.
    /// </summary>
    public class HelpToolTip : Border
    {
        public HelpToolTip()
        {
            Width = 16;
            Height = 16;
            CornerRadius = new CornerRadius(8);
            BorderThickness = new Thickness(1);
            BorderBrush = Brushes.Gray;
            Child = new TextBlock { Text = "?", FontSize = 10, Foreground = Brushes.Gray, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
