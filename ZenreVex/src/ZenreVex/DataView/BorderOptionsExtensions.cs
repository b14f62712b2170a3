using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public static class BorderOptionsExtensions
    {
        /// <summary>
        /// The border's edges and colour as the options say (no colour keeps the border's own).
        /// </summary>
        public static T WithBorderOptions<T>(this T border, BorderOptions options) where T : Border
        {
            if (options == null)
                return border;
            border.BorderThickness = options.BorderThickness;
            if (!string.IsNullOrWhiteSpace(options.Brush))
                border.BorderBrush = options.Brush.ToBrush();
            return border;
        }
    }
}
