/*
 * Formats a boxed double as a whole number with a percent sign, using Math.Round's to-even
 * rounding (12.5 gives "12%"); null stays null.
 */
using System;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerEquityToStringConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            return Math.Round((double)value, 0).ToString() + "%";
        }
    }
}
