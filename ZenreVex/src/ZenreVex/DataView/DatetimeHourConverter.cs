/*
 * Turns an integer hour into a clock label, so 7 becomes "07:00" and 15 becomes "15:00"; a value
 * that is not an int passes through unchanged.
 */
using ZenreVex.Common;
using System;
using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public class DatetimeHourConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
                return ((int)value).ToString("00") + ":00";

            return value;
        }
    }
}
