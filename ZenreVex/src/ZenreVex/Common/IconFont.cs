/*
 * Two string constants for icon glyphs, each a single Unicode character given by its escape code.
 */
namespace ZenreVex.Common
{
    public static class IconFont
    {
        public const string ArrowToRight = "\u2192";
        public const string FilledStar = "\u2605";
    }
}
