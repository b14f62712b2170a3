using System;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A drop shadow given the CSS way: offset x and y, blur, spread and an #AARRGGBB colour.
    /// </summary>
    public class ShadowStyle
    {
        public double OffsetX;
        public double OffsetY;
        public double Blur;
        public double Spread;
        public string Color;

        public ShadowStyle(double offsetX, double offsetY, double blur, double spread, string color)
        {
            OffsetX = offsetX;
            OffsetY = offsetY;
            Blur = blur;
            Spread = spread;
            Color = color;
        }

        /// <summary>
        /// WPF has no spread: it widens the blur instead. The colour's alpha becomes the opacity.
        /// </summary>
        public DropShadowEffect ToEffect()
        {
            var color = (System.Windows.Media.Color)ColorConverter.ConvertFromString(Color);
            return new DropShadowEffect
            {
                Color = System.Windows.Media.Color.FromRgb(color.R, color.G, color.B),
                Opacity = color.A / 255.0,
                ShadowDepth = Math.Sqrt(OffsetX * OffsetX + OffsetY * OffsetY),
                Direction = (360 - Math.Atan2(OffsetY, OffsetX) * 180 / Math.PI) % 360,
                BlurRadius = Blur + Spread
            };
        }
    }
}
