/*
 * Maps a bound int to Collapsed when it is zero and to Visible otherwise; a value that is not an
 * int throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class ZerIntToVisibilityConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      return Math.Abs((int)value) == 0 ? Visibility.Collapsed : Visibility.Visible;
    }
  }
}
