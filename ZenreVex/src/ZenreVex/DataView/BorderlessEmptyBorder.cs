/*
 * A WPF border that measures as zero size once its content no longer exceeds the border thickness,
 * and that skips drawing while its actual height is almost zero, so an empty border leaves no
 * visible frame.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
    public class BorderlessEmptyBorder : Border
    {
        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            System.Windows.Size size = base.MeasureOverride(constraint);
            // The measured size includes the border thickness. With thickness 1 on every side and
            // a measured width of 2, 2 <= 1+1, so the whole control reports 0x0.
            if (
                size.Width <= (BorderThickness.Left + BorderThickness.Right)
                || size.Height <= (BorderThickness.Top + BorderThickness.Bottom)
            )
            {
                return new System.Windows.Size();
            }

            return size;
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (!ActualHeight.IsAlmostZero())
            {
                base.OnRender(dc);
            }
        }
    }
}
