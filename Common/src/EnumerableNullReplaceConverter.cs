/*
 * Copies a bound sequence into an object array and replaces each null item with the converter
 * parameter; a null value throws.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Common {
  public class EnumerableNullReplaceConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      return Enumerable.Cast<object>((System.Collections.IEnumerable)value).Select(x => x ?? parameter).ToArray();
    }
  }
}
