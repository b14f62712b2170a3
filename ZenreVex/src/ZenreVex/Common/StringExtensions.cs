using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using dalbeRel;
using ZenreVex.Omaha;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Common
{
    /// <summary>
    /// String helpers of the hand-history parsers.
    /// </summary>
    public static partial class StringExtensions
    {
        /// <summary>
        /// The lines of a text, without line endings; blank lines at the start and end are dropped.
        /// </summary>
        public static List<string> GetStrokes(this string text)
        {
            var strokes = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None).ToList();
            while (strokes.Count > 0 && string.IsNullOrWhiteSpace(strokes[0])) strokes.RemoveAt(0);
            while (strokes.Count > 0 && string.IsNullOrWhiteSpace(strokes[strokes.Count - 1])) strokes.RemoveAt(strokes.Count - 1);
            return strokes;
        }

        public static List<string> GetStrokes(this StringBuilder text) => text.ToString().GetStrokes();

        /// <summary>
        /// Nothing was read: no text, only white space, or the "0" a room shows for no id.
        /// </summary>
        public static bool IsZeroOrNullOrWhitespace(this string text) => text == "0" || string.IsNullOrWhiteSpace(text);

        public static string RemoveChar(this string text, char c) => text.Replace(c.ToString(), string.Empty);


        public static string Remove(this string text, string toRemove) => text.Replace(toRemove, string.Empty);

        public static int CountOf(this string text, char c) => text.Count(h => h == c);

        /// <summary>
        /// The text between the first start after startIndex and the next end; null when either is
        /// missing.
        /// </summary>
        public static string BetweenFirstAndNext(this string text, string start, string end, int startIndex = 0)
        {
            var from = text.IndexOf(start, Math.Max(0, startIndex), StringComparison.Ordinal);
            if (from < 0) return null;
            from += start.Length;
            var to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? null : text.Substring(from, to - from);
        }

        /// <summary>
        /// The first number in the text (currency signs and other leading characters skipped). NaN
        /// when the text holds no digit; with checkNaN that throws instead.
        /// </summary>
        public static double ReadDouble(this string text, bool checkNaN = false)
        {
            var reader = new StringReader(text ?? string.Empty).SkipUntilDigit();
            if (!reader.HasCurrent)
            {
                if (checkNaN) throw new FormatException($"No number in \"{text}\"");
                return double.NaN;
            }
            return reader.ReadDoubleFromCurrent();
        }

        public static Currencies? ReadCurrency(this string text) => new StringReader(text).ReadCurrencyFromStart();

        /// <summary>
        /// Wraps XML fragments in one root element so they parse as a document.
        /// </summary>
        public static string PackIntoRootNode(this string xml) => "<root>" + xml + "</root>";

        /// <summary>
        /// Hold'em cards for two cards, Omaha cards for four or more; null when the text holds no
        /// valid cards (e.g. unknown cards shown as "X").
        /// </summary>
        public static IPocketCards TryParsePocketCards(this string cards)
        {
            if (string.IsNullOrWhiteSpace(cards)) return null;
            List<Card> parsed;
            try
            {
                parsed = cards.ParseCards();
            }
            catch (Exception)
            {
                return null;
            }
            if (parsed.Count == 2) return PocketCardsHoldem.FromCards(parsed);
            if (parsed.Count >= 4) return PocketCardsOmaha.FromCards(parsed);
            return null;
        }
    }
}
