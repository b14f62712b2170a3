/*
 * Turns the drag of a resize thumb into a DeltaSize according to the thumb's edge or corner. The
 * first two values follow the shift only on the left or top side. The last two carry the shift,
 * negated on those sides, and any axis the thumb does not move gets zero.
 */
using System;
using System.Windows;

namespace ZenreVex.Common
{
    public class ResizingHelper
    {
        public static DeltaSize GetShiftDeltaSize(double shiftX, double shiftY,
    HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            // For example, a top-left thumb dragged by (5, -3) gives (5, -3, -5, 3), while a
            // bottom-right thumb dragged the same way gives (0, 0, 5, -3).
            if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                return new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                return new DeltaSize(0, shiftY, 0, -shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                return new DeltaSize(0, shiftY, shiftX, -shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Center)
            {
                return new DeltaSize(0, 0, shiftX, 0);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                return new DeltaSize(0, 0, shiftX, shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                return new DeltaSize(0, 0, 0, shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                return new DeltaSize(shiftX, 0, -shiftX, shiftY);
            }
            if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Center)
            {
                return new DeltaSize(shiftX, 0, -shiftX, 0);
            }

            // Only the eight edge and corner positions are handled; Center/Center and any Stretch
            // alignment end here.
            throw new ArgumentException("GetShiftDeltaSize");
        }
    }
}
