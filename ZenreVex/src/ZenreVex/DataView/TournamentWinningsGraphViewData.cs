using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A tournaments net won line: the points as fractions of the graph (x from the left, y from
    /// the top) and the grid lines of both axes.
    /// </summary>
    public class TournamentWinningsGraphViewData
    {
        public List<Point> Points = new List<Point>();
        public List<GraphGridLineData> VerticalGridLines = new List<GraphGridLineData>();
        public List<GraphGridLineData> HorizontalGridLines = new List<GraphGridLineData>();
        public Range AmountRange = new Range(0, 0);
        public int TournamensCount;
    }
}
