/*
 * Turns a Point into a Thickness with X as the left margin, Y as the top margin and the other
 * sides zero.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Common {
  public class PointToMarginTopLeftConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      var v = (Point)value;
      return new Thickness(v.X, v.Y, 0, 0);
    }
  }
}
