using System;
using System.Globalization;
using System.Windows.Media;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A colour string ("#RRGGBB", a colour name) to its brush; null or empty gives a transparent
    /// brush.
    /// </summary>
    public class StringOrNullToBrushConverter : MarkupConverter
    {
        private static readonly BrushConverter BrushConverter = new BrushConverter();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = value as string;
            return string.IsNullOrEmpty(color) ? Brushes.Transparent : (Brush)BrushConverter.ConvertFromString(color);
        }
    }
}
