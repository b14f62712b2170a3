/*
 * Formats the playing time of a WinGraphSummary as an active-hours label for binding.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
    public class WinSummaryToActiveTimeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            WinGraphSummary win_graph_summary = (WinGraphSummary) value;
            // Hours are the truncated total hours and minutes only the 0–59 part: 1 day 2 h 5 min
            // shows 26 hours and 5 minutes.
            return
                $"{Properties.Common.Active} {(int) win_graph_summary.TimePlayed.TotalHours}{Properties.Common.HoursAbbreviation} {win_graph_summary.TimePlayed.Minutes}{Properties.Common.MinutesAbbreviation}";
        }
    }
}
