using System.Windows;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The look of a HUD panel built in code: background colour, corners, shadow and padding. A
    /// value left null is taken from the default style.
    /// </summary>
    public class ManualStyle
    {
        public string Background;
        public CornerRadius? CornerRadius;
        public ShadowStyle Shadow;
        public Thickness? Padding;
    }
}
