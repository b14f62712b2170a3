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
    }
}
