/*
 * Uses the bound value's text as the name of a public static property on TConfig and returns that
 * property's value.
 */
using System;
using System.Globalization;

namespace Common {
  public class ObjectToConfigResourceConverter<TConfig> : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      try {
        return typeof(TConfig).GetProperty(value.ToString()).GetValue(null);
      }
      catch (Exception e) {
        // Failures such as an unknown property name are written to the console and then rethrown.
        Console.WriteLine(e);
        throw;
      }
    }
  }
}
