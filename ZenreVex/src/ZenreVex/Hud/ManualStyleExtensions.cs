using System.Windows.Controls;
using Common;

namespace ZenreVex.Hud
{
    public static class ManualStyleExtensions
    {
        /// <summary>
        /// Applies the user's style, each value missing there taken from the default one.
        /// </summary>
        public static Border WithStyle(this Border border, ManualStyle userStyle, ManualStyle defaultStyle)
        {
            string background = userStyle?.Background ?? defaultStyle?.Background;
            if (background != null)
                border.Background = background.ToBrush();

            var cornerRadius = userStyle?.CornerRadius ?? defaultStyle?.CornerRadius;
            if (cornerRadius != null)
                border.CornerRadius = cornerRadius.Value;

            var padding = userStyle?.Padding ?? defaultStyle?.Padding;
            if (padding != null)
                border.Padding = padding.Value;

            var shadow = userStyle?.Shadow ?? defaultStyle?.Shadow;
            if (shadow != null)
                border.Effect = shadow.ToEffect();

            return border;
        }
    }
}
