using System.Windows;

namespace Common
{
    public static class ThicknessHelper
    {
        /// <summary>A thickness of 1 on each side that is switched on, 0 elsewhere.</summary>
        public static Thickness Create(bool left, bool top, bool right, bool bottom)
        {
            return new Thickness(left ? 1 : 0, top ? 1 : 0, right ? 1 : 0, bottom ? 1 : 0);
        }

        /// <summary>Every side multiplied by the factor.</summary>
        public static Thickness Multiply(this Thickness thickness, double factor)
        {
            return new Thickness(thickness.Left * factor, thickness.Top * factor, thickness.Right * factor, thickness.Bottom * factor);
        }

        /// <summary>Moved by dx, dy: the left and top grow, the right and bottom stay.</summary>
        public static Thickness Shift(this Thickness thickness, double dx, double dy)
        {
            return new Thickness(thickness.Left + dx, thickness.Top + dy, thickness.Right, thickness.Bottom);
        }

        /// <summary>Each side plus the given amount.</summary>
        public static Thickness Shift(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left + left, thickness.Top + top, thickness.Right + right, thickness.Bottom + bottom);
        }

        /// <summary>Each side plus the same side of the delta.</summary>
        public static Thickness Shift(this Thickness thickness, Thickness delta)
        {
            return thickness.Shift(delta.Left, delta.Top, delta.Right, delta.Bottom);
        }

        /// <summary>Each side divided by its own divisor.</summary>
        public static Thickness Divide(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left / left, thickness.Top / top, thickness.Right / right, thickness.Bottom / bottom);
        }

        /// <summary>True when no side is negative.</summary>
        public static bool IsPositive(this Thickness thickness)
        {
            return thickness.Left >= 0 && thickness.Top >= 0 && thickness.Right >= 0 && thickness.Bottom >= 0;
        }
    }
}
