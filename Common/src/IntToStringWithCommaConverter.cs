/*
 * Formats a bound int with group separators from the current culture, e.g. 1234567 becomes
 * "1,234,567" under en-US.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class IntToStringWithCommaConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      return ((int)value).ToString("#,0");
    }
  }
}
