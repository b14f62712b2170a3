/*
 * Draws a chart's background grid as a WPF element, painting vertical and horizontal lines from
 * two lists of GraphGridLineData and labelling them. Each entry's Offset is a fraction of the plot
 * area, which is the render size minus a 50 by 20 strip kept at the right and bottom for labels.
 * Three brushes feed three lazily built, frozen pens and the two label colours. OnRender picks a
 * pen for each line from its flags.
 */
using ZenreVex.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class GraphGrid : FrameworkElement
    {
        public List<GraphGridLineData> VerticalLines
        {
            get => (List<GraphGridLineData>)GetValue(VerticalLinesProperty);
            set => SetValue(VerticalLinesProperty, value);
        }

        public List<GraphGridLineData> HorizontalLines
        {
            get => (List<GraphGridLineData>)GetValue(HorizontalLinesProperty);
            set => SetValue(HorizontalLinesProperty, value);
        }

        /// <summary>
        /// AffectsRender makes assigning a new list trigger a repaint; changing items inside the
        /// same list does not.
        /// </summary>
        public static readonly DependencyProperty VerticalLinesProperty =
            DependencyProperty.Register("VerticalLines", typeof(List<GraphGridLineData>), typeof(GraphGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HorizontalLinesProperty =
            DependencyProperty.Register("HorizontalLines", typeof(List<GraphGridLineData>), typeof(GraphGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The brush properties request no render. Each pen copies its brush only on first access,
        /// so a brush set after the first draw leaves the cached pen unchanged.
        /// </summary>
        public static readonly DependencyProperty Brush1Property =
            DependencyProperty.Register("Brush1", typeof(Brush), typeof(GraphGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Brush2Property =
            DependencyProperty.Register("Brush2", typeof(Brush), typeof(GraphGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Brush3Property =
            DependencyProperty.Register("Brush3", typeof(Brush), typeof(GraphGrid), new PropertyMetadata(null));

        public Brush Brush1
        {
            get => (Brush)GetValue(Brush1Property);
            set => SetValue(Brush1Property, value);
        }

        public Brush Brush2
        {
            get => (Brush)GetValue(Brush2Property);
            set => SetValue(Brush2Property, value);
        }

        public Brush Brush3
        {
            get => (Brush)GetValue(Brush3Property);
            set => SetValue(Brush3Property, value);
        }

        private Pen _pen1;
        public Pen Pen1
        {
            get
            {
                if (_pen1 == null)
                {
                    _pen1 = new Pen(Brush1, 0.5);
                    _pen1.Freeze();
                }

                return _pen1;
            }
        }

        private Pen _pen2;
        public Pen Pen2
        {
            get
            {
                if (_pen2 == null)
                {
                    _pen2 = new Pen(Brush2, 0.5);
                    _pen2.Freeze();
                }

                return _pen2;
            }
        }

        private Pen _pen3;
        public Pen Pen3
        {
            get
            {
                if (_pen3 == null)
                {
                    // Main axis lines get the thickest pen, one unit wide against 0.5 for the
                    // other two.
                    _pen3 = new Pen(Brush3, 1);
                    _pen3.Freeze();
                }

                return _pen3;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Size titleSize = new Size(50, 20);
            // The plot area excludes the label strip and is clamped at zero. For example, a 450 by
            // 220 element gives a 400 by 200 area, so a vertical line at Offset 0.25 is drawn at x
            // = 100.
            Size axesSize = new Size(System.Math.Max(0, RenderSize.Width - titleSize.Width), System.Math.Max(0, RenderSize.Height - titleSize.Height));

            // Without vertical lines nothing is drawn, including the horizontal lines.
            if (VerticalLines == null)
                return;

            foreach (var verticalLine in VerticalLines)
            {
                // Highlighted takes precedence over main; lines with neither flag use the thin
                // Pen1.
                var pen = (verticalLine.IsHighlightedAxe ? Pen2 : (verticalLine.IsMainAxe ? Pen3 : Pen1));
                drawingContext.DrawLine(pen, new Point(verticalLine.Offset * axesSize.Width, 0), new Point(verticalLine.Offset * axesSize.Width, axesSize.Height));
                if (verticalLine.Title != null)
                {
                    var brush = verticalLine.IsTitleHighlighed ? Brush3 : Brush2;
                    FormattedText ft = GetFormattedText(verticalLine.Title, brush, 12);
                    // The label is centred horizontally on its line and placed 5 units below the
                    // plot area, inside the reserved bottom strip.
                    drawingContext.DrawText(ft, new Point(verticalLine.Offset * axesSize.Width - ft.Width / 2.0, axesSize.Height + 5));
                }
            }

            foreach (var horizontalLine in HorizontalLines)
            {
                var pen = (horizontalLine.IsHighlightedAxe ? Pen2 : (horizontalLine.IsMainAxe ? Pen3 : Pen1));
                drawingContext.DrawLine(pen, new Point(0, axesSize.Height * horizontalLine.Offset), new Point(axesSize.Width, axesSize.Height * horizontalLine.Offset));
                if (horizontalLine.Title != null)
                {
                    var brush = horizontalLine.IsTitleHighlighed ? Brush3 : Brush2;
                    FormattedText ft = GetFormattedText(horizontalLine.Title, brush, 12);
                    // The label sits 5 units right of the plot area and is centred vertically on
                    // its line.
                    drawingContext.DrawText(ft, new Point(axesSize.Width + 5, axesSize.Height * horizontalLine.Offset - ft.Height / 2.0));
                }
            }
        }

        private FormattedText GetFormattedText(string text, Brush brush, double size)
        {
            // Text is laid out with invariant culture, left to right, in the Roboto typeface from
            // FontProvider, at the given size (12 from OnRender).
            FormattedText ft = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, FontProvider.Roboto, size, brush);
            return ft;
        }
    }
}
