/*
 * Turns a bound Brush into a frozen copy whose Opacity comes from the converter parameter; a value
 * that is not a Brush gives null.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace Common {
  public class BrushToTransparentBrushConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter,
      CultureInfo culture) {
      if (value is Brush brush) {
        var transpBrush = brush.Clone();
        // The parameter must be a string such as "0.5"; it is parsed with the invariant culture,
        // so "0,5" throws.
        transpBrush.Opacity = double.Parse((string)parameter, CultureInfo.InvariantCulture);
        transpBrush.Freeze();
        return transpBrush;
      }

      return null;
    }
  }
}
