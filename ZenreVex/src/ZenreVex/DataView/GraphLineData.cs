/*
 * Pairs a list of graph points with a Rect named Borders.
 */
using System.Collections.Generic;
using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public class GraphLineData
    {
        public Rect Borders;
        public List<Point> Points;
    }
}
