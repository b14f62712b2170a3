using System.Windows.Media;

namespace Common
{
    public static class StringExtensions
    {
        /// <summary>Removes the line ending characters ('\r', '\n') at the end of the string.</summary>
        public static string RemoveStrokeEndings(this string str)
        {
            return str.TrimEnd('\r', '\n');
        }

        /// <summary>The string without its last character; an empty string stays empty.</summary>
        public static string CutLastChar(this string str)
        {
            return string.IsNullOrEmpty(str) ? str : str.Substring(0, str.Length - 1);
        }

        /// <summary>A frozen brush from a color text such as "#80000000" or "Red".</summary>
        public static Brush ToBrush(this string color)
        {
            var brush = (Brush)new BrushConverter().ConvertFromInvariantString(color);
            brush.Freeze();
            return brush;
        }
    }
}
