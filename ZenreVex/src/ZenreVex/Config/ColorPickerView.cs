using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The colour field ConfigAutoView shows for a "...Brush" setting, over a ColorPickerViewModel
    /// as DataContext: a swatch of SelectedColor that opens (IsExpanded) the colour picker dialog
    /// (ColorPickerDialogView over ColorPickerDialog) in a popup.
    /// </summary>
    public class ColorPickerView : UserControl
    {
        public ColorPickerView()
        {
            var swatch = new Border { Width = 32, Height = 16, BorderThickness = new Thickness(1), BorderBrush = Brushes.Gray };
            swatch.SetBinding(Border.BackgroundProperty, new Binding("SelectedColor") { Converter = new ColorStringToBrushConverter() });

            var toggle = new ToggleButton { Content = swatch, Padding = new Thickness(2) };
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay });

            var popup = new Popup { PlacementTarget = toggle, StaysOpen = false, Child = new ColorPickerDialogView() };
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay });
            ((FrameworkElement)popup.Child).SetBinding(DataContextProperty, new Binding("ColorPickerDialog"));

            var panel = new Grid();
            panel.Children.Add(toggle);
            panel.Children.Add(popup);
            Content = panel;
        }

        /// <summary>Turns the colour text ("#RRGGBB", a colour name) into a brush; text that is no colour gives none.</summary>
        private class ColorStringToBrushConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                try
                {
                    return value is string text && text.Length > 0 ? text.ToBrush() : null;
                }
                catch (System.FormatException)
                {
                    return null;
                }
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => Binding.DoNothing;
        }
    }
}
