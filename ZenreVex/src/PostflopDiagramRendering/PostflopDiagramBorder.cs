/*
 * Draws the diagram's cells as a row of colored, bottom-aligned rectangles sized from each cell's
 * relative width, height and start, each with an optional centered count or percent label, then an
 * optional weak-hands label on the left. Geometry and text come from the shared logical object,
 * and brushes come from the cache passed in. Hit testing maps the pointer's X back to the cell
 * whose horizontal span contains it.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PostflopDiagramRendering
{
    public class PostflopDiagramBorder : Border, IDrawnElementsHitTester
    {
        private readonly PostflopDiagramViewLogical m_logical;
        private readonly BrushCache m_brushCache;

        public PostflopDiagramBorder(PostflopDiagramViewLogical logical, BrushCache brushCache)
        {
            m_logical = logical;
            m_brushCache = brushCache;
        }

        protected override void OnRender(DrawingContext dc)
        {
            foreach (var cell in m_logical.Cells)
            {
                // Both x and w are truncated, and the extra pixel lets each rectangle overlap the
                // next one. For example, a width of 200 and a relative width of 0.333 give w 67 at
                // x 0, while the next cell starts at 66.
                int w = (int)(RenderSize.Width * cell.RelativeWidth) + 1;
                double h = RenderSize.Height * cell.RelativeHeight;

                int x = (int)(RenderSize.Width * cell.RelativeStartPointX);
                // Rectangles sit on the bottom edge, so y is the unused height above them: a
                // relative height of 0.25 in a 40-pixel border gives y 30 and h 10.
                double y = RenderSize.Height * (1 - cell.RelativeHeight);
                dc.DrawRectangle(m_brushCache.GetBrush(cell.Background), pen: null, new Rect(x, y, w, h));

                if (cell.ShowHandsCount || cell.ShowPercents)
                {
                    // When both flags are set, the hand count is shown rather than the percent.
                    FormattedText formattedText = CreateFormattedText((cell.ShowHandsCount ? cell.HandsCount : cell.Percents).ToString(CultureInfo.InvariantCulture), cell.HandsCountFontSize, cell.HandsCountForeground);
                    // A label that does not fit strictly inside the rectangle's width is not drawn
                    // at all.
                    if (formattedText.Width < w)
                    {
                        // Vertical cells put the label at the bottom of the border; other cells
                        // center it inside their own rectangle.
                        dc.DrawText(formattedText, new Point(x + (w - formattedText.Width) / 2, cell.IsVertical ? (RenderSize.Height - formattedText.Height) : (y + (h - formattedText.Height) / 2)));
                    }
                }
            }

            if (m_logical.ShowWeakHandsPercent)
            {
                FormattedText formattedText = CreateFormattedText(m_logical.WeakHandsPercent.ToString(CultureInfo.InvariantCulture) + " weak", ConfigPostflopDiagram.Instance.WeakHandsPercentFontSize, "Black", typeface: FontProvider.ArialTypefaceBold);
                dc.DrawText(formattedText, new Point(8, (RenderSize.Height - formattedText.Height) / 2));
            }
        }

        private FormattedText CreateFormattedText(string text, double fontSize, string foreground, Typeface typeface = null)
        {
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface ?? FontProvider.ArialTypeface, fontSize, m_brushCache.GetBrush(foreground));
        }

        public object GetHitedDrawnElement(Point point)
        {
            // Only X is tested, so any height within the border counts. The left edge is exclusive
            // and the right edge inclusive, so a point on a shared boundary belongs to the left
            // cell. This uses ActualWidth, while rendering uses RenderSize.
            return m_logical.Cells.FirstOrDefault(x => x.RelativeStartPointX * ActualWidth < point.X && point.X <= (x.RelativeWidth + x.RelativeStartPointX) * ActualWidth);
        }
    }
}
