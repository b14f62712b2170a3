/*
 * ConvertToColor reads the color of a solid brush, and Opacity returns a clone so the source brush
 * keeps its own opacity.
 */
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
  public static class BrushExtensions
  {
    public static Color ConvertToColor(this Brush brush)
    {
      return brush.Cast<SolidColorBrush>().Color;
    }

    public static Brush Opacity(this Brush brush, double opacity)
    {
      var result = brush.Clone();
      result.Opacity = opacity;
      return result;
    }
  }
}
