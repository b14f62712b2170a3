/*
 * Copies a FontOptions onto a Run or TextBlock, setting size, brush, weight and underline, and
 * offers shortcuts that wrap a string in either element or append a styled Run to a TextBlock.
 * Each setter returns the element it was given so calls can be chained.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public static partial class FontOptionsExtensions
    {
        public static Run WithFontOptions(this Run run, FontOptions font, BrushCache brushCache = null, double opacity = 1)
        {
            run.FontSize = font.FontSize;
            // An opacity within 0.000001 of 1 uses the brush cache; any other builds an uncached
            // brush and applies the opacity to it.
            run.Foreground = opacity.IsAlmostEqual(1, 0.000001) ? font.Foreground.ToBrush(brushCache) : font.Foreground.ToBrush().Opacity(opacity);
            run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

            if (font.IsUnderlined)
            {
                // A zero offset uses the stock underline; any other builds a one-unit pen at that
                // offset in the text brush.
                if (font.UnderlineOffset.IsAlmostZero())
                {
                    run.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    run.TextDecorations = new TextDecorationCollection
                    {
                        new TextDecoration
                        {
                            // An UnderlineOpacity of zero means the text's own brush, not an
                            // invisible line.
                            Pen = new Pen(font.UnderlineOpacity.IsAlmostZero() ? run.Foreground : run.Foreground.Opacity(font.UnderlineOpacity), 1),
                            PenOffset = font.UnderlineOffset
                        }
                    };
                }
            }
            else
            {
                // Cleared explicitly so reapplying options to an element drops an earlier
                // underline.
                run.TextDecorations = null;
            }

            return run;
        }

        /// <summary>
        /// Same as the Run overload but with no opacity, so the brush always comes through the
        /// cache argument.
        /// </summary>
        public static TextBlock WithFontOptions(this TextBlock tb, FontOptions font, BrushCache brushCache = null)
        {
            tb.FontSize = font.FontSize;
            tb.Foreground = font.Foreground.ToBrush(brushCache);
            tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;

            if (font.IsUnderlined)
            {
                if (font.UnderlineOffset.IsAlmostZero())
                {
                    tb.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    tb.TextDecorations = new TextDecorationCollection
                    {
                        new TextDecoration
                        {
                            Pen = new Pen(font.UnderlineOpacity.IsAlmostZero() ? tb.Foreground : tb.Foreground.Opacity(font.UnderlineOpacity), 1),
                            PenOffset = font.UnderlineOffset
                        }
                    };
                }
            }
            else
            {
                tb.TextDecorations = null;
            }

            return tb;
        }

        public static TextBlock ToTextBlock(this string str, FontOptions fontOptions, BrushCache brushCache = null)
        {
            return new TextBlock(){Text = str}.WithFontOptions(fontOptions, brushCache);
        }

        public static Run ToRun(this string str, FontOptions fontOptions, BrushCache brushCache = null, double opacity = 1)
        {
            return new Run() { Text = str }.WithFontOptions(fontOptions, brushCache, opacity);
        }

        /// <summary>
        /// The Run is returned after being appended so the caller can adjust it further; its
        /// opacity is 1.
        /// </summary>
        public static Run AddRun(this TextBlock tb, string text, FontOptions font, BrushCache brushCache = null)
        {
            var run = text.ToRun(font, brushCache);
            tb.Inlines.Add(run);
            return run;
        }
    }

}
