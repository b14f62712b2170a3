using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Common
{
    public static class ColorHelper
    {
        /// <summary>A System.Drawing colour from a text such as "#CD4949" or "#80CD4949".</summary>
        public static System.Drawing.Color ToSystemDrawingColor(string color)
        {
            var media = (Color)ColorConverter.ConvertFromString(color);
            return System.Drawing.Color.FromArgb(media.A, media.R, media.G, media.B);
        }

        /// <summary>
        /// The RGB colour of a hue (degrees, 360 is the same as 0), saturation and value (0 to 1).
        /// </summary>
        public static Color ConvertHsvToRgb(double hue, double saturation, double value)
        {
            hue = (hue % 360 + 360) % 360;
            var chroma = value * saturation;
            var x = chroma * (1 - Math.Abs(hue / 60 % 2 - 1));
            var m = value - chroma;
            double r, g, b;
            if (hue < 60) { r = chroma; g = x; b = 0; }
            else if (hue < 120) { r = x; g = chroma; b = 0; }
            else if (hue < 180) { r = 0; g = chroma; b = x; }
            else if (hue < 240) { r = 0; g = x; b = chroma; }
            else if (hue < 300) { r = x; g = 0; b = chroma; }
            else { r = chroma; g = 0; b = x; }
            return Color.FromRgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        /// <summary>The fully saturated, bright hues from 0 to 360 degrees in steps of 60 (red back to red).</summary>
        public static List<Color> GenerateHsvSpectrum()
        {
            var colors = new List<Color>();
            for (var hue = 0; hue <= 360; hue += 60)
                colors.Add(ConvertHsvToRgb(hue, 1, 1));
            return colors;
        }

        private static byte ToByte(double component)
        {
            return (byte)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
        }
    }
}
