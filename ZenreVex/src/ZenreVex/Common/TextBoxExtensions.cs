/*
 * Applies font options to a TextBox from either a FontOptions or its view model; both overloads
 * set the same properties in the same way.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
  public static class TextBoxExtensions
  {
    public static void SetFontOptions(this TextBox tb, FontOptions font)
    {
      tb.FontSize = font.FontSize;
      tb.Foreground = font.Foreground.ToBrush();
      // The caret reuses the text brush so it matches the text color.
      tb.CaretBrush = tb.Foreground;
      tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
      if (font.IsUnderlined)
      {
        tb.TextDecorations = TextDecorations.Underline;
      }
      else
      {
        // Clearing the decorations removes an underline left by an earlier call.
        tb.TextDecorations = null;
      }
    }

    public static void SetFontOptions(this TextBox tb, FontOptionsViewModel font)
    {
      tb.FontSize = font.FontSize;
      tb.Foreground = font.Foreground.ToBrush();
      tb.CaretBrush = tb.Foreground;
      tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
      if (font.IsUnderlined)
      {
        tb.TextDecorations = TextDecorations.Underline;
      }
      else
      {
        tb.TextDecorations = null;
      }
    }
  }
}
