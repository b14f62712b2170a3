using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One line of a graph (a GraphLine): its points as fractions of the graph, colour and title.
    /// </summary>
    public class GraphLineViewModel
    {
        public GraphLineViewModel(List<Point> points, string color, string title)
        {
            Points = points;
            Color = color;
            Title = title;
        }

        public List<Point> Points { get; }

        public string Color { get; }

        public Brush Foreground => Color.ToBrush();

        public string Title { get; }
    }
}
