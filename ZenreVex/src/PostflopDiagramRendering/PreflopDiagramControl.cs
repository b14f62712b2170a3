/*
 * Draws preflop cells in a WPF render pass and maps mouse points back to the hands under them.
 * OnRender walks Cells in order. Single-action cells fill their whole square, while mixed cells
 * fill a lower-left raise triangle and an upper-right call shape taken from the shared geometry
 * cache. Labels are FormattedText placed inside the cell through ToCellPoint, with brushes looked
 * up in the shared BrushCache by color string. Drawing uses cellSize while hit testing uses each
 * cell's CellEdge, so the two must agree for a click to land on the drawn cell.
 */
using Placeholders;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PostflopDiagramRendering
{
    public class PreflopDiagramControl : System.Windows.FrameworkElement, IDrawnElementsHitTester
    {
        public List<PreflopCell> Cells;
        private readonly BrushCache brushCache;
        private Typeface typeface;
        private double cellSize;

        public double GetCellSize() => this.cellSize;
        public void SetCellSize(double size) => this.cellSize = size;

        public PreflopDiagramControl(List<PreflopCell> cells, double cellSize, BrushCache brushCache, PreflopDiagramSize diagramSize)
        {
            this.SetCellSize(cellSize);
            this.Cells = cells;
            this.brushCache = brushCache;
            this.typeface = new Typeface(FontProvider.Arial, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            // Adorners are attached only once the element has loaded, using the diagram size
            // captured here.
            this.Loaded += (sender, e) => PreflopDiagramHelper.SetAdorners(this, diagramSize);
        }
        
        protected override void OnRender(DrawingContext context)
        {
            foreach (PreflopCell cell in this.Cells)
            {
                // The constructor of each cell sets exactly one of the three flags, so every cell
                // is drawn by exactly one branch.
                if (cell.IsRaiseOnly)
                {
                    context.DrawRectangle(this.brushCache.GetBrush(cell.RaiseColor), null, new Rect((double)cell.Column * this.GetCellSize(), (double)cell.Row * this.GetCellSize(), this.GetCellSize(), this.GetCellSize()));
                    if (cell.RaiseLabel != null)
                    {
                        FormattedText raiseText = this.CreateText(cell.RaiseLabel, cell.RaiseLabelBrush, cell.RaiseFontSize);
                        // Centered horizontally and centered within the lower half vertically:
                        // with a 40-unit cell and 10-unit text height, y is 20 + (20 - 10) / 2 =
                        // 25.
                        context.DrawText(raiseText, this.ToCellPoint(new Point(((this.GetCellSize() - raiseText.Width) / 2.0), (this.GetCellSize() / 2.0) + ((this.GetCellSize() / 2.0) - raiseText.Height) / 2.0), cell));
                    }
                }
                else if (cell.IsCallOnly)
                {
                    context.DrawRectangle(this.brushCache.GetBrush(cell.CallColor), null, new Rect((double)cell.Column * this.GetCellSize(), (double)cell.Row * this.GetCellSize(), this.GetCellSize(), this.GetCellSize()));
                    if (cell.CallLabel != null)
                    {
                        FormattedText callText = this.CreateText(cell.CallLabel, cell.CallLabelBrush, cell.CallFontSize);
                        context.DrawText(callText, this.ToCellPoint(new Point(((this.GetCellSize() - callText.Width) / 2.0), this.GetCellSize() / 2.0 + ((this.GetCellSize() / 2.0) - callText.Height) / 2.0), cell));
                    }
                }
                else if (cell.IsMixed)
                {
                    // The raise triangle is painted first, so the call shape drawn next lies over
                    // their shared diagonal.
                    context.DrawGeometry(this.brushCache.GetBrush(cell.RaiseColor), null, PreflopDiagramGeomertiesCache.GetRaiseTriangle(cell));
                    
                    if (cell.RaiseLabel != null)
                    {
                        FormattedText raiseText = this.CreateText(cell.RaiseLabel, cell.RaiseLabelBrush, cell.RaiseFontSize);

                        // Centered in the lower-left quadrant, inside the raise triangle.
                        context.DrawText(raiseText, this.ToCellPoint(new Point((this.GetCellSize() / 2.0 - raiseText.Width) / 2.0, this.GetCellSize() / 2.0 + (this.GetCellSize() / 2.0 - raiseText.Height) / 2.0), cell));
                    }

                    // With a call label, the call shape gets an extra rounded cap in the
                    // lower-right quadrant, where that label is drawn; without one, the plain
                    // upper-right triangle is used.
                    if (cell.CallLabel != null)
                    {
                        context.DrawGeometry(this.brushCache.GetBrush(cell.CallColor), null, PreflopDiagramGeomertiesCache.GetCallTriangleWithEllipse(cell));

                        FormattedText callText = this.CreateText(cell.CallLabel, cell.CallLabelBrush, cell.CallFontSize);
                        context.DrawText(callText, this.ToCellPoint(new Point(this.GetCellSize() / 2.0 + (this.GetCellSize() / 2.0 - callText.Width) / 2.0, this.GetCellSize() / 2.0 + (this.GetCellSize() / 2.0 - callText.Height) / 2.0), cell));
                    }
                    else
                        context.DrawGeometry(this.brushCache.GetBrush(cell.CallColor), null, PreflopDiagramGeomertiesCache.GetCallTriangle(cell));
                }
            }
        }

        private FormattedText CreateText(string text, string brush, double fontSize) => new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, this.typeface, fontSize, this.brushCache.GetBrush(brush));

        /// <summary>
        /// Turns an offset inside a cell into control coordinates by adding the cell's top-left
        /// corner.
        /// </summary>
        private Point ToCellPoint(Point offset, PreflopCell cell) => new Point((double)cell.Column * this.GetCellSize() + offset.X, (double)cell.Row * this.GetCellSize() + offset.Y);

        public object GetHitedDrawnElement(Point point)
        {
            // Takes the first cell whose square of side CellEdge contains the point; a point
            // outside every cell returns null.
            PreflopCell cell = this.Cells.FirstOrDefault(candidate => this.ContainsPoint(candidate.Column, candidate.Row, point, candidate.CellEdge));
            if (cell == null)
                return null;
            // Without an action filter, the whole cell becomes one element holding call hands then
            // raise hands, with no action.
            if (cell.GetActionFilter() == null)
                return new PreflopDiagramCellDrawnElement(cell.EnumerateHands().ToList(), null, cell.GetCellNumber());
            if (cell.IsCallOnly)
                return new PreflopDiagramCellDrawnElement(cell.CallHands, false, cell.GetCellNumber());
            if (cell.IsRaiseOnly)
                return new PreflopDiagramCellDrawnElement(cell.RaiseHands, true, cell.GetCellNumber());
            // For mixed cells, the point is offset by minus the cell's top-left corner and tested
            // against the call shape with its ellipse cap built at 0,0; any point outside that
            // shape counts as raise.
            Point localPoint = point.Shift(-cell.Column * cell.CellEdge, -cell.Row * cell.CellEdge);
            if (PreflopDiagramGeomertiesCache.CreateCallWithEllipseGeometry(cell.CellEdge, 0, 0).FillContains(localPoint))
                return new PreflopDiagramCellDrawnElement(cell.CallHands, false, cell.GetCellNumber());
            return new PreflopDiagramCellDrawnElement(cell.RaiseHands, true, cell.GetCellNumber());
        }

        private bool ContainsPoint(int column, int row, Point point, double edge) => new Rect(column * edge, row * edge, edge, edge).Contains(point);
    }
}
