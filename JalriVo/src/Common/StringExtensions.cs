/*
 * Inserts a space before every two-character card, so "AhKd" becomes "Ah Kd"; an empty string
 * returns null.
 */
namespace JalriVo.Common
{
    public static class StringExtensions
    {
        public static string SplitCards(this string cards, string separator = " ")
        {
            string ret = null;
            for (int i = 0; i < cards.Length; i++)
            {
                if (i % 2 == 0 && i != 0 && i != cards.Length - 1)
                {
                    ret += " ";
                }

                ret += cards[i];
            }

            return ret;
        }
    }
}
