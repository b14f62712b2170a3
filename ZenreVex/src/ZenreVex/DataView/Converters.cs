/*
 * Turns raw time values into display text and layout widths for WPF bindings. The multi-value
 * converter formats the span between two DateTime values as hours and minutes. The column-width
 * converter gets a TimeSpan's text from TimeSpanToLengthInHoursConverter and measures it in
 * 14-unit Roboto to size a column.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZenreVex.Common;
using Common;

namespace ZenreVex.DataView
{
    public class DateRangeToSessionLengthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var start = (DateTime)values[0];
            var length = (DateTime)values[1] - start;
            // Whole hours go before the leftover minutes, e.g. 10:00 to 11:45 is 1.75 hours,
            // giving "1h 45m"; spans under an hour show minutes only, e.g. "40m".
            return (int)length.TotalHours > 0 ? $"{(int)length.TotalHours}h {Math.Round(length.TotalMinutes - (int)length.TotalHours * 60)}m" : $"{Math.Round(length.TotalMinutes)}m";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class SessionLengthMinColumnWidthConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var timeSpan = (TimeSpan)value;
            var length = new FormattedText((string)new TimeSpanToLengthInHoursConverter().Convert(timeSpan, null, null, null),
                    CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    FontProvider.Roboto,
                    14,
                    Brushes.Black);
            // Returns the measured text width plus 4 units, so the column is slightly wider than
            // its text.
            return length.Width + 4;
        }
    }
}
