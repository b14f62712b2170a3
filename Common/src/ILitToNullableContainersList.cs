/*
 * Wraps each item of a bound sequence, nulls included, in a NullableContainer and returns them in
 * order in a new List.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Common {
  public class ILitToNullableContainersList : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      var res = new List<NullableContainer>();
      foreach (var VARIABLE in (System.Collections.IEnumerable)value) {
        res.Add(new NullableContainer(VARIABLE));
      }

      return res;
    }
  }
}
