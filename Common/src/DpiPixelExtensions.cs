using System.Windows;
using System.Windows.Media;

namespace Common
{
    /// <summary>
    /// Converts device pixels (what Win32 reports) into WPF's device-independent units. The scale
    /// comes from the first loaded window (InitM); until then one pixel is one unit.
    /// </summary>
    public static class DpiPixelExtensions
    {
        private static Matrix _m = Matrix.Identity;

        /// <summary>Takes the pixel scale of the screen the visual is shown on.</summary>
        public static void InitM(Visual visual)
        {
            var source = PresentationSource.FromVisual(visual);
            if (source?.CompositionTarget != null)
                _m = source.CompositionTarget.TransformToDevice;
        }

        /// <summary>A rectangle in device pixels expressed in device-independent units.</summary>
        public static Rect InDpiPixels(this Rect rect)
        {
            return new Rect(rect.X / _m.M11, rect.Y / _m.M22, rect.Width / _m.M11, rect.Height / _m.M22);
        }

        /// <summary>A length in device-independent units expressed in device pixels.</summary>
        public static int FromDpiPixelsToPixels(this int value)
        {
            return (int)System.Math.Round(value * _m.M11);
        }
    }
}
