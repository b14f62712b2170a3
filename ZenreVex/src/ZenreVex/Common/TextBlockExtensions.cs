/*
 * Fluent helpers that style a TextBlock or Run and return the same instance for chaining.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;

namespace ZenreVex.Common
{
  public static class TextBlockExtensions
  {
    public static Run WithForegroundOpacity(this Run run, double opacity)
    {
      // An opacity of about 1 leaves the brush untouched; otherwise the brush's string form is
      // turned back into a new brush with that opacity.
      if (!opacity.IsAlmostEqual(1) && run.Foreground != null)
      {
        run.Foreground = run.Foreground.ToString().ToBrush(opacity);
      }
      return run;
    }

    public static TextBlock WithForeground(this TextBlock tb, string foreground)
    {
      if (foreground == null)
      {
        throw new ArgumentNullException(nameof(foreground));
      }
      tb.Foreground = foreground.ToBrush();
      return tb;
    }

    public static TextBlock WithInlines(this TextBlock textBlock, params Inline[] inlines)
    {
      // Inlines are appended in order after any that are already present.
      inlines.ForEach(x => textBlock.Inlines.Add(x));
      return textBlock;
    }

    public static TextBlock TrimWithEllipsis(this TextBlock textBlock)
    {
      textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
      return textBlock;
    }
  }
}
