/*
 * WPF markup converters for the tournament session view; each implements only Convert. They turn a
 * bound value into a grid row or column size, a tournament-count label, a date-range text or a
 * brush.
 */
using System;
using System.Globalization;
using System.Windows;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView;

public class NullToGridLengthConverter : MarkupConverter
{
  public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Null gives an auto-sized track; any other value gives one star share of the remaining space.
    return value == null ? GridLength.Auto : new GridLength(1, GridUnitType.Star);
  }
}

public class TournamentsCountToStringConverter : MarkupConverter
{
  public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Unboxes directly, so a value that is not a boxed int throws InvalidCastException. Only
    // exactly 1 uses the singular label, so 0 reads as plural.
    int tournamentsCount = (int) value;

    if(tournamentsCount == 1)
        return $"1 {Properties.Poker.Tournament}";
    else
        return $"{tournamentsCount.ToStringWithComma()} {Properties.Poker.Tournaments}";
  }
}

public class TournamentsWinGraphSummaryToDateRangeConverter : MarkupConverter
{
  public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    var summary = value as TournamentWinGraphSummary;

    if(summary == null)
        return null;

    // A default DateTime stands for an unknown date. If both dates are unknown there is no text;
    // if only one is known, only that date is printed.
    if(summary.DateStarts == default && summary.DateEnds == default)
        return null;

    if(summary.DateStarts == default)
        return string.Format("{0:dd.MM.yyyy}", summary.DateEnds);

    if(summary.DateEnds == default)
        return string.Format("{0:dd.MM.yyyy}", summary.DateStarts);

    // The date pattern is fixed and the culture argument is not used.
    return string.Format("{0:dd.MM.yyyy} - {1:dd.MM.yyyy}", summary.DateStarts, summary.DateEnds);
  }
}

public class WonAmountToBrushLightBackgroundConverter : MarkupConverter
{
  public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // The value must be a boxed double. The sign test runs on the Rounded(2) value, so a small
    // negative that rounds to zero gets the first brush, the one for non-negative amounts.
    return ((double) value).Rounded(2) >= 0 ? global::Common.StringExtensions.ToBrush("#53ae45") : global::Common.StringExtensions.ToBrush("#d63c0c");
  }
}
