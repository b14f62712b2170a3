using System;

namespace dalbeRel
{
    /// <summary>
    /// Converts ranks to and from their one-character abbreviation: 2-9, T, J, Q, K, A.
    /// </summary>
    public static class CardRanksExtensions
    {
        private const string Abbreviations = "23456789TJQKA";

        public static string ToAbbreviation(this CardRanks rank)
        {
            return Abbreviations[(int)rank].ToString();
        }

        public static bool TryParseCardRank(char rankChar, out CardRanks rank)
        {
            var index = Abbreviations.IndexOf(char.ToUpperInvariant(rankChar));
            rank = index < 0 ? default(CardRanks) : (CardRanks)index;
            return index >= 0;
        }

        /// <exception cref="ArgumentException">thrown when the character is no rank</exception>
        public static CardRanks ParseCardRank(char rankChar)
        {
            CardRanks rank;
            if (!TryParseCardRank(rankChar, out rank))
            {
                throw new ArgumentException(String.Format("Failed to parse card rank from '{0}'", rankChar), nameof(rankChar));
            }

            return rank;
        }
    }
}
