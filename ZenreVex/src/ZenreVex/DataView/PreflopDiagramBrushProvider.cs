using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Brushes of a preflop diagram size: the background paints pairs, suited and offsuit cells in
    /// the ConfigPreflopDiagram colours; the foreground draws the grid lines of sizes that have them.
    /// Both are built once per size.
    /// </summary>
    public static class PreflopDiagramBrushProvider
    {
        private static readonly Dictionary<int, Brush> BackgroundBrushes = new Dictionary<int, Brush>();
        private static readonly Dictionary<int, Brush> ForegroundBrushes = new Dictionary<int, Brush>();

        public static Brush GetBackgroundBrush(int sizeId)
        {
            if (BackgroundBrushes.TryGetValue(sizeId, out var brush))
                return brush;

            var size = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(sizeId);
            var cellEdge = size.Edge / 13;
            var config = ConfigPreflopDiagram.Instance;
            var group = new DrawingGroup();
            for (var cellNmb = 0; cellNmb < 169; cellNmb++)
            {
                int row = PreflopDiagramHelper.GetRow(cellNmb), column = PreflopDiagramHelper.GetColumn(cellNmb);
                var color = row == column ? config.PairsBackground : column > row ? config.SuitBackground : config.OffsuitBackground;
                group.Children.Add(new GeometryDrawing(color.ToBrush(), null, new RectangleGeometry(new Rect(column * cellEdge, row * cellEdge, cellEdge, cellEdge))));
            }
            return BackgroundBrushes[sizeId] = Freeze(new DrawingBrush(group));
        }

        /// <summary>Null for sizes without grid lines.</summary>
        public static Brush GetForegroundBrush(int sizeId)
        {
            if (ForegroundBrushes.TryGetValue(sizeId, out var brush))
                return brush;

            var size = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(sizeId);
            if (!size.ShowGridLines)
                return ForegroundBrushes[sizeId] = null;

            var cellEdge = size.Edge / 13;
            var lines = new GeometryGroup();
            for (var i = 0; i <= 13; i++)
            {
                lines.Children.Add(new LineGeometry(new Point(i * cellEdge, 0), new Point(i * cellEdge, size.Edge)));
                lines.Children.Add(new LineGeometry(new Point(0, i * cellEdge), new Point(size.Edge, i * cellEdge)));
            }
            return ForegroundBrushes[sizeId] = Freeze(new DrawingBrush(new GeometryDrawing(null, new Pen(Brushes.Black, 1), lines)) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top });
        }

        private static Brush Freeze(Brush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
