/*
 * Lower-cases string values with the current culture; other values, and every value converted
 * back, pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class ToLowerConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (!(value is string s))
        return value;

      return s.ToLower();
    }

    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      return value;
    }
  }
}
