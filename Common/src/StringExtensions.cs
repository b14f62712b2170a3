using System;
using System.Globalization;
using System.Text;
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
        /// <summary>The text cut to at most maxLength characters, the cut marked with "...".</summary>
        public static string CutOverflow(this string str, int maxLength)
        {
            return str == null || str.Length <= maxLength ? str : str.Substring(0, Math.Max(0, maxLength - 3)) + "...";
        }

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

        /// <summary>The shared frozen brush of a color text, taken from the given cache (the default cache when null).</summary>
        public static Brush ToBrush(this string color, BrushCache brushCache)
        {
            return (brushCache ?? BrushCache.Default).GetBrush(color);
        }

        /// <summary>"Black" on a light color and "White" on a dark one, for text drawn over that color.</summary>
        public static string ToContrastBrushString(this string color)
        {
            var c = (System.Windows.Media.Color)ColorConverter.ConvertFromString(color);
            var luminance = (0.299 * c.R + 0.587 * c.G + 0.114 * c.B) / 255;
            return luminance > 0.5 ? "Black" : "White";
        }

        /// <summary>The brush of ToContrastBrushString.</summary>
        public static Brush ToContrastBrush(this string color)
        {
            return color.ToContrastBrushString().ToBrush();
        }

        /// <summary>A frozen brush from a color text, drawn with the given opacity.</summary>
        public static Brush ToBrush(this string color, double opacity)
        {
            var brush = ((Brush)new BrushConverter().ConvertFromInvariantString(color)).Clone();
            brush.Opacity = opacity;
            brush.Freeze();
            return brush;
        }

        public static bool IsNotEmpty(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        public static int ToInt(this string str)
        {
            return int.Parse(str, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static long ToLong(this string str)
        {
            return long.Parse(str, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first number after the marker (or, without one, the first number in the text), with
        /// commas taken as thousands separators: "Hold'em $0.25/$0.50".ParseDouble("/") gives 0.5.
        /// 0 when there is no number.
        /// </summary>
        public static double ParseDouble(this string str, string after = null)
        {
            var start = 0;
            if (!string.IsNullOrEmpty(after))
            {
                var index = str.IndexOf(after, StringComparison.Ordinal);
                start = index < 0 ? 0 : index + after.Length;
            }
            while (start < str.Length && !char.IsDigit(str[start]))
                start++;
            var number = new StringBuilder();
            for (var i = start; i < str.Length && (char.IsDigit(str[i]) || str[i] == '.' || str[i] == ','); i++)
            {
                if (str[i] != ',')
                    number.Append(str[i]);
            }
            double value;
            return double.TryParse(number.ToString().TrimEnd('.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>The text without a leading byte order mark.</summary>
        public static string RemoveBOM(this string str)
        {
            return str?.TrimStart('\uFEFF');
        }

        /// <summary>The text after the first occurrence of the separator; the whole text when it has none.</summary>
        public static string FromFirstToEnd(this string str, string separator)
        {
            var index = str.IndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? str : str.Substring(index + separator.Length);
        }

        /// <summary>The text after the last occurrence of the separator; the whole text when it has none.</summary>
        public static string FromLastToEnd(this string str, string separator)
        {
            var index = str.LastIndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? str : str.Substring(index + separator.Length);
        }

        public static string Quoted(this string str)
        {
            return "\"" + str + "\"";
        }

        /// <summary>Padded with spaces on the right to the given width (null counts as empty), for log columns.</summary>
        public static string AddSpaces(this string str, int width)
        {
            return (str ?? string.Empty).PadRight(width);
        }

        /// <summary>The text wrapped in an XML element of the given name: &lt;name&gt;text&lt;/name&gt;.</summary>
        public static string PackIntoXmlNode(this string str, string nodeName)
        {
            return "<" + nodeName + ">" + str + "</" + nodeName + ">";
        }

        public static string RemoveSpaces(this string str)
        {
            return str.Replace(" ", string.Empty);
        }

        /// <summary>A process or file name without its ".exe" ending (any case).</summary>
        public static string RemoveExeEnding(this string str)
        {
            return str.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? str.Substring(0, str.Length - 4) : str;
        }
        /// <summary>FileHelper.GetJustFileName called on the path.</summary>
        public static string GetJustFileName(this string path)
        {
            return FileHelper.GetJustFileName(path);
        }
    }
}
