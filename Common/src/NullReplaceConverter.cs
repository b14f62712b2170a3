/*
 * Shows the converter parameter in place of null and maps that parameter back to null when
 * converting back.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class NullReplaceConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      return value ?? parameter;
    }

    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      // A value that differs from the parameter, null included, passes back unchanged.
      if (!object.Equals(value, parameter)) {
        return value;
      }

      return null;
    }
  }
}
