/*
 * Builds and caches the frozen WPF geometries for split preflop cells. Each dictionary maps the
 * diagram edge, truncated to an int, to a 169-slot array indexed by row * 13 + column. Slots are
 * filled lazily by the matching factory on first request. Factories draw a shape at a cell's
 * origin, then Translate moves it to the cell's grid position before it is frozen. The caches are
 * static, so every diagram with the same truncated edge shares them.
 */
using Placeholders;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class PreflopDiagramGeomertiesCache
    {
        /// <summary>
        /// Because keys are truncated edges, diagrams with edges of 400.2 and 400.9 both use key
        /// 400 and share whichever shapes were built first.
        /// </summary>
        public static Dictionary<int, Geometry[]> RaiseTriangles = new Dictionary<int, Geometry[]>();
        public static Dictionary<int, Geometry[]> CallTriangles = new Dictionary<int, Geometry[]>();
        public static Dictionary<int, Geometry[]> CallTringlesWithEllipse = new Dictionary<int, Geometry[]>();

        public static Geometry GetRaiseTriangle(PreflopCell cell) => GetOrCreate(cell, RaiseTriangles, CreateRaiseTriangle);

        public static Geometry GetCallTriangle(PreflopCell cell) => GetOrCreate(cell, CallTriangles, CreateCallTriangle);

        public static Geometry GetCallTriangleWithEllipse(PreflopCell cell) => GetOrCreate(cell, CallTringlesWithEllipse, CreateCallWithEllipseGeometry);

        /// <summary>
        /// The array is created on first use of an edge, and each slot is built once. The
        /// requesting cell's CellEdge, Column and Row feed the factory, and later cells with the
        /// same key and position reuse that shape.
        /// </summary>
        private static Geometry GetOrCreate(PreflopCell cell, Dictionary<int, Geometry[]> cache, System.Func<double, int, int, Geometry> factory)
        {
            var num = cell.Row * 13 + cell.Column;
            if (!cache.TryGetValue((int)cell.DiagramSize.Edge, out var geometryArray))
                cache.Add((int)cell.DiagramSize.Edge, geometryArray = new Geometry[169]);
            return geometryArray[num] ?? (geometryArray[num] = factory(cell.CellEdge, cell.Column, cell.Row));
        }

        public static Geometry CreateRaiseTriangle(double cellEdge, int column, int row)
        {
            // Vertices (0,0), (0,edge) and (edge,edge) form the lower-left half below the main
            // diagonal.
            LineSegment[] lineSegments = new LineSegment[2]
            {
                new LineSegment(new Point(0.0, cellEdge), true),
                new LineSegment(new Point(cellEdge, cellEdge), true)
            };
            PathGeometry pathGeometry = new PathGeometry(new PathFigure[1]
            {
                new PathFigure(new Point(0.0, 0.0), lineSegments, true)
            });
            PreflopDiagramGeomertiesCache.Translate(pathGeometry, cellEdge, column, row);
            // Freezing makes the cached instance unmodifiable and shareable, and it has to follow
            // Translate because a frozen geometry's Transform can no longer be set.
            pathGeometry.Freeze();
            return pathGeometry;
        }

        public static Geometry CreateCallTriangle(double cellEdge, int column, int row)
        {
            // Vertices (0,0), (edge,0) and (edge,edge) form the upper-right half above the
            // diagonal.
            LineSegment[] lineSegments = new LineSegment[2]
            {
                new LineSegment(new Point(cellEdge, 0.0), true),
                new LineSegment(new Point(cellEdge, cellEdge), true)
            };
            PathGeometry pathGeometry = new PathGeometry(new PathFigure[1]
            {
                new PathFigure(new Point(0.0, 0.0), lineSegments, true)
            });
            PreflopDiagramGeomertiesCache.Translate(pathGeometry, cellEdge, column, row);
            pathGeometry.Freeze();
            return pathGeometry;
        }

        public static Geometry CreateCallWithEllipseGeometry(double cellEdge, int column, int row)
        {
            // A circle of radius edge/3, centered at (edge/2 + r, edge/2 + r), is clipped to the
            // lower-right quadrant and joined to the call triangle. With edge 30, the center is
            // (25,25), the radius is 10, and the cap spans 15 to 30 on both axes.
            double radius = cellEdge / 3.0;
            var ellipseGeometry = new EllipseGeometry(new Point(cellEdge / 2.0 + radius, cellEdge / 2.0 + radius), radius, radius);
            var rectangleGeometry = new RectangleGeometry(new Rect(cellEdge / 2.0, cellEdge / 2.0, cellEdge / 2.0, cellEdge / 2.0));
            CombinedGeometry combinedGeometry = new CombinedGeometry(GeometryCombineMode.Intersect, ellipseGeometry, rectangleGeometry);
            // The inner triangle is built at 0,0, so only the outer Translate positions the
            // combined shape.
            CombinedGeometry geo = new CombinedGeometry(GeometryCombineMode.Union, combinedGeometry, PreflopDiagramGeomertiesCache.CreateCallTriangle(cellEdge, 0, 0));
            PreflopDiagramGeomertiesCache.Translate(geo, cellEdge, column, row);
            geo.Freeze();
            return geo;
        }

        public static Geometry Translate(Geometry geo, double cellEdge, int column, int row)
        {
            // Replaces any existing Transform: column 2 and row 1 with edge 30 move the shape by
            // (60, 30).
            geo.Transform = new TranslateTransform((double)column * cellEdge, (double)row * cellEdge);
            return geo;
        }
    }
}
