/*
 * Value converters that format a double amount as a title string through WinGraphHelper.GetTitle,
 * paired with a unit or currency abbreviation. The two multi-value converters take the amount and
 * the unit or currency from a binding pair and throw on ConvertBack. The single-value converter
 * always uses USD and rounds to two places first.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Common;
using ZenreVex.Poker;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class DoubleToAmountInUnitsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both type checks must pass. An unset binding value or a value of another type yields
            // null instead of a cast exception.
            if (values[0] is double && values[1] is AmountUnits)
                return WinGraphHelper.GetTitle((double)values[0], AmountUnitsExtenstions.ToAbbreviation((AmountUnits)values[1]));

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DoubleToDollarConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast straight to double, so the binding must supply a double. Rounding
            // to two places happens only here; the multi-value converters pass the amount as is.
            return WinGraphHelper.GetTitle(((double)value).Rounded(2), AmountUnitsExtenstions.ToAbbreviation(AmountUnits.USD));
        }
    }

    public class DoubleToAmountInCurrencyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is double && values[1] is Currencies)
                return WinGraphHelper.GetTitle((double)values[0], ((Currencies)values[1]).ToAbbreviation());

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
