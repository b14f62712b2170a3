using System.Collections.Generic;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class WinGraphViewData
    {
        public List<GraphGridLineData> VerticalGridLines = new List<GraphGridLineData>();
        public List<GraphGridLineData> HorizontalGridLines = new List<GraphGridLineData>();
        public List<WinGraphPoint> WinGraphPoints = new List<WinGraphPoint>();
        public Range AmountRange;
        public int HandsCount;
    }
}
