namespace ZenreVex.Common
{
    /// <summary>
    /// The part of the font extensions that builds the logical text blocks of the HUD views
    /// (ZenreVex.DataView), kept apart so the models that format text do not depend on the views.
    /// </summary>
    public static partial class FontOptionsExtensions
    {
        public static DataView.TextBlockLogical ToTextBlockLogical(this string text, FontOptions fontOptions)
        {
            return new DataView.TextBlockLogical(text, fontOptions);
        }
    }
}
