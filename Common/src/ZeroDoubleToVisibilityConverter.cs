/*
 * Maps a double within 1e-7 of zero, such as 5e-8, to Collapsed, and any other value, NaN
 * included, to Visible.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class ZeroDoubleToVisibilityConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      return Math.Abs((double)value) < 1e-7 ? Visibility.Collapsed : Visibility.Visible;
    }
  }
}
