using System.Windows;

namespace Common
{
    public static class RectExtensions
    {
        /// <summary>Every edge of the two rectangles lies within epsilon of the other's.</summary>
        public static bool IsAlmostEqual(this Rect rect, Rect other, double epsilon = DoubleExtensions.DefaultEpsilon)
        {
            return rect.Left.IsAlmostEqual(other.Left, epsilon)
                && rect.Top.IsAlmostEqual(other.Top, epsilon)
                && rect.Width.IsAlmostEqual(other.Width, epsilon)
                && rect.Height.IsAlmostEqual(other.Height, epsilon);
        }

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static Rect Shift(this Rect rect, double dx, double dy)
        {
            return new Rect(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
        }

        /// <summary>The two rectangles share an area; touching edges do not count.</summary>
        public static bool OverlayedBy(this Rect rect, Rect other)
        {
            var intersection = Rect.Intersect(rect, other);
            return !intersection.IsEmpty && intersection.Width > 0 && intersection.Height > 0;
        }

        /// <summary>The rectangle lies wholly inside the other one.</summary>
        public static bool IsCoveredBy(this Rect rect, Rect other)
        {
            return other.Contains(rect);
        }
    }
}
