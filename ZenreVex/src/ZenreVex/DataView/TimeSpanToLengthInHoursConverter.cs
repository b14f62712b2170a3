using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A session length as hours and minutes ("2h 31m"), or minutes only under an hour ("45m").
    /// </summary>
    public class TimeSpanToLengthInHoursConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var length = (TimeSpan)value;
            return (int)length.TotalHours > 0 ? $"{(int)length.TotalHours}h {Math.Round(length.TotalMinutes - (int)length.TotalHours * 60)}m" : $"{Math.Round(length.TotalMinutes)}m";
        }
    }
}
