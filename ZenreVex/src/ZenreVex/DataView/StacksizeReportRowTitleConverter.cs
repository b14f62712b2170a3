/*
 * Formats a stack-size range title as big-blind text.
 */
using System;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class StacksizeReportRowTitleConverter : IReportRowTitleConverter
    {
        #region Implementation of IReportRowTitleConverter

        public string Convert(object rowTitle)
        {
            var range = (Range) rowTitle;
            // Left 20 and Right 40 give "20-40 bb". Left 20 with an infinite Right gives "20+ bb".
            return $"{range.Left}{(double.IsPositiveInfinity(range.Right)? "+" : "-" + range.Right)} bb";
        }

        public bool CanConvert(object rowTitle)
        {
            return rowTitle is Range;
        }

        #endregion
    }
}
