/*
 * Draws one polyline of a graph as a WPF element, joining consecutive Points and optionally
 * marking one HighlightedPoint with a dot. Points hold fractions of the element and are scaled by
 * its render width and height at draw time. The pen is built from Foreground and Thickness on
 * first use and then cached.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    public class GraphLine : FrameworkElement
    {
        /// <summary>
        /// Only HighlightedPoint requests a repaint on change; Points, Foreground and Thickness do
        /// not. The cached pen keeps whatever Foreground and Thickness were in effect when it was
        /// created.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(List<Point>), typeof(GraphLine), new PropertyMetadata(null));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(GraphLine), new PropertyMetadata(null));

        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register("Thickness", typeof(double), typeof(GraphLine), new PropertyMetadata(2d));

        public static readonly DependencyProperty HighlightedPointProperty =
            DependencyProperty.Register("HighlightedPoint", typeof(Point?), typeof(GraphLine), new FrameworkPropertyMetadata((object)null, FrameworkPropertyMetadataOptions.AffectsRender));

        public List<Point> Points
        {
            get => (List<Point>)GetValue(PointsProperty);
            set => SetValue(PointsProperty, value);
        }

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public double Thickness
        {
            get => (double)GetValue(ThicknessProperty);
            set => SetValue(ThicknessProperty, value);
        }

        public Point? HighlightedPoint
        {
            get => (Point?)GetValue(HighlightedPointProperty);
            set => SetValue(HighlightedPointProperty, value);
        }

        public GraphLine() { }

        private Pen _pen;
        public Pen Pen
        {
            get
            {
                if (_pen == null)
                {
                    _pen = new Pen(Foreground, Thickness);
                    _pen.Freeze();
                }

                return _pen;
            }
        }

        /// <summary>
        /// Sets Points and Foreground as local values, leaving Thickness at its default of 2.
        /// </summary>
        public GraphLine(List<Point> points, Brush graphBrush)
        {
            Points = points;
            Foreground = graphBrush;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Points == null)
                return;
            if (Points.Count == 0)
                return;

            var gr = Points;
            var point1 = gr[0];

            // Each segment joins a point to the next, so n points give n - 1 segments, and a
            // single point draws nothing except the highlight.
            for (var i = 1; i < gr.Count; i++)
            {
                var point2 = gr[i];
                drawingContext.DrawLine(Pen, new Point(point1.X, point1.Y).Scale(RenderSize.Width, RenderSize.Height), new Point(point2.X, point2.Y).Scale(RenderSize.Width, RenderSize.Height));
                point1 = point2;
            }

            if (HighlightedPoint.HasValue)
            {
                // The dot has radius 2.5, is filled with Foreground with no outline, and is scaled
                // like the line points.
                drawingContext.DrawEllipse(Foreground, null, HighlightedPoint.Value.Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
            }
        }
    }
}
