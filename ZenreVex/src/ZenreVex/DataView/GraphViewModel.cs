using System.Collections.Generic;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A graph of lines over a grid, with the titles and value ranges of its axes.
    /// </summary>
    public class GraphViewModel
    {
        public GraphViewModel(List<GraphLineViewModel> lines, List<GraphGridLineData> verticalGridLines,
            List<GraphGridLineData> horizontalGridLines, string horizontalAxisTitle, string verticalAxisTitle,
            Range horizontalRange, Range verticalRange)
        {
            Lines = lines;
            VerticalGridLines = verticalGridLines;
            HorizontalGridLines = horizontalGridLines;
            HorizontalAxisTitle = horizontalAxisTitle;
            VerticalAxisTitle = verticalAxisTitle;
            HorizontalRange = horizontalRange;
            VerticalRange = verticalRange;
        }

        public List<GraphLineViewModel> Lines { get; }
        public List<GraphGridLineData> VerticalGridLines { get; }
        public List<GraphGridLineData> HorizontalGridLines { get; }
        public string HorizontalAxisTitle { get; }
        public string VerticalAxisTitle { get; }
        public Range HorizontalRange { get; }
        public Range VerticalRange { get; }
    }
}
