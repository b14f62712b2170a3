using System;

namespace dalbeRel
{
    /// <summary>
    /// Converts suits to and from their one-character abbreviation: c, d, h, s.
    /// </summary>
    public static class SuitsExtensions
    {
        private const string Abbreviations = "cdhs";

        public static string ToAbbreviation(this Suits suit)
        {
            return Abbreviations[(int)suit].ToString();
        }

        public static bool IsRedSuit(this Suits suit)
        {
            return suit == Suits.Diamonds || suit == Suits.Hearts;
        }

        public static bool TryParseSuits(char suitChar, out Suits suit)
        {
            var index = Abbreviations.IndexOf(char.ToLowerInvariant(suitChar));
            suit = index < 0 ? default(Suits) : (Suits)index;
            return index >= 0;
        }

        /// <exception cref="ArgumentException">thrown when the character is no suit</exception>
        public static Suits ParseSuit(char suitChar)
        {
            Suits suit;
            if (!TryParseSuits(suitChar, out suit))
            {
                throw new ArgumentException(String.Format("Failed to parse suit from '{0}'", suitChar), nameof(suitChar));
            }

            return suit;
        }
    }
}
