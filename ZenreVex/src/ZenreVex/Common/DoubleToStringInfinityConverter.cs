using System;
using System.Globalization;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Shows a double as text with infinities as "∞" / "-∞", and reads such text back; a decimal
    /// comma is taken as a point.
    /// </summary>
    public class DoubleToStringInfinityConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double number ? number.ToStringOrInfinityChar(null) : value?.ToString();
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TryParse(value as string) ?? (object)System.Windows.Data.Binding.DoNothing;
        }

        /// <summary>
        /// Null when the text is not a number.
        /// </summary>
        public static double? TryParse(string text)
        {
            if (text == null)
                return null;

            text = text.Trim().Replace(',', '.');
            if (text == "∞" || text == "+∞")
                return double.PositiveInfinity;
            if (text == "-∞")
                return double.NegativeInfinity;

            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }
    }
}
