/*
 * Creates filled right-triangle polygons whose legs have length edge. Because y grows downward,
 * the down shape has its right angle at the bottom-left and the up shape at the top-right.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.Common
{
  public class PrimitivesHelper
  {
    public static Polygon CreateTriangleDown(double edge, Brush fill)
    {
      return
        new Polygon { Points = { new Point(0, 0), new Point(edge, edge), new Point(0, edge) }, Fill = fill };
    }

    public static Polygon CreateTriangleUp(double edge, Brush fill)
    {
      return
        new Polygon { Points = { new Point(0, 0), new Point(edge, 0), new Point(edge, edge) }, Fill = fill };
    }
  }
}
