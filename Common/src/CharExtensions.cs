/*
 * Character tests used when parsing text: digits, points and commas, card rank and suit letters,
 * and currency symbols.
 */
namespace Common
{
    public static class CharExtensions
    {
        public static bool IsPointOrComma(this char c) => c == '.' || c == ',';

        public static bool IsNonZeroDigit(this char c) => '1' <= c && c <= '9';

        /// <summary>
        /// Only ASCII '0' to '9' count here, unlike char.IsDigit, which also accepts other Unicode
        /// decimal digits.
        /// </summary>
        public static bool IsDigit(this char c) => '0' <= c && c <= '9';

        public static bool IsDigitOrComma(this char c) => '0' <= c && c <= '9' || c == ',';

        public static bool IsDigitPointOrComma(this char c) => '0' <= c && c <= '9' || c == '.' || c == ',';

        /// <summary>
        /// The thirteen ranks are 2 to 9 plus T, J, Q, K and A, with ten written as 'T'. Letters
        /// match in upper case only.
        /// </summary>
        public static bool IsCardRank(this char c)
        {
            switch (c)
            {
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case 'T':
                case 'J':
                case 'Q':
                case 'K':
                case 'A':
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Suits are the lower-case letters c, s, h and d only, so 'S' or 'H' returns false.
        /// </summary>
        public static bool IsCardSuit(this char c)
        {
            switch (c)
            {
                case 'c':
                case 's':
                case 'h':
                case 'd':
                    return true;
            }
            return false;
        }

        public static bool IsCurrencyChar(this char c)
        {
            switch (c)
            {
                // Only these four symbols are recognized; any other currency sign returns false.
                case '$':
                case '€':
                case '£':
                case '¥':
                    return true;
            }
            return false;
        }
    }
}
