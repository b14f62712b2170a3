using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZenreVex.Hud.Controls;

namespace ZenreVex.HandScreening.Controls
{
    /// <summary>
    /// Shown over a table whose size the screen reader can't use: the table's size and a button for
    /// each size it can read. Its DataContext is a WindowResolutionViewModel.
    /// </summary>
    public class AsianTableResolutionView : UserControl
    {
        public AsianTableResolutionView()
        {
            var panel = new StackPanel { Background = new SolidColorBrush(Color.FromArgb(0xCC, 0x1F, 0x1F, 0x1F)) };

            var current = new TextBlock { Foreground = Brushes.White, Margin = new Thickness(4) };
            current.SetBinding(TextBlock.TextProperty, new Binding(nameof(WindowResolutionViewModel.CurrentSize)) { StringFormat = "Table size: {0}" });
            panel.Children.Add(current);

            var sizes = new ItemsControl();
            sizes.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(WindowResolutionViewModel.Sizes)));
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(ContentControl.ContentProperty, new Binding());
            button.SetBinding(Button.CommandProperty, new Binding($"DataContext.{nameof(WindowResolutionViewModel.SetSizeCommand)}")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(AsianTableResolutionView), 1)
            });
            button.SetBinding(Button.CommandParameterProperty, new Binding());
            button.SetValue(MarginProperty, new Thickness(4, 0, 4, 4));
            sizes.ItemTemplate = new DataTemplate { VisualTree = button };
            panel.Children.Add(sizes);

            Content = panel;
        }
    }
}
