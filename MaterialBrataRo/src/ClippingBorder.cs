using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialBrataRo
{
    /// <summary>
    /// Border that clips its child to its rounded corners, so the content does not paint over them.
    /// </summary>
    public class ClippingBorder : Border
    {
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            if (Child is UIElement child)
            {
                // The child is laid out inside the border, so its clip uses the inner radius.
                var radius = Math.Max(0, CornerRadius.TopLeft - Math.Max(BorderThickness.Left, BorderThickness.Top));
                child.Clip = new RectangleGeometry(new Rect(child.RenderSize), radius, radius);
            }
        }
    }
}
