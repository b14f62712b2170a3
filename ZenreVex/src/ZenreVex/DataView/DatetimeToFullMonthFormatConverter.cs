/*
 * Formats a bound DateTime with DateTimeHelper.Format_dd_mmmm_yyyy in the current UI culture. Any
 * value that is not a DateTime makes the unboxing cast throw.
 */
using ZenreVex.Common;
using System;
using System.Globalization;
using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public class DatetimeToFullMonthFormatConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((DateTime)value).ToString(DateTimeHelper.Format_dd_mmmm_yyyy, CultureInfo.CurrentUICulture);
        }
    }
}
