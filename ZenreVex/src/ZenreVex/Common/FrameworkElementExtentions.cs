/*
 * Maps an element's layout slot, the area its parent gave it in layout, into another visual's
 * coordinates.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ZenreVex.Common
{
  public static class FrameworkElementExtentions
  {
	public static Rect GetBoundsRelativeTo(this FrameworkElement element, Visual relativeTo)
	{
	  return element.TransformToVisual(relativeTo).TransformBounds(LayoutInformation.GetLayoutSlot(element));
	}
  }
}
