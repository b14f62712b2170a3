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
    }
}
