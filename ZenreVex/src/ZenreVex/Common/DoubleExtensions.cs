/*
 * Rounding and invariant-culture formatting helpers for double values; each is a standalone
 * extension with no shared state, and Rounded and RemoveSpaces come from the Common namespace.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.Common
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Passes 1 to Rounded for any value up to and including 10, negatives included, and 0 for
        /// anything larger.
        /// </summary>
        public static double RoundAmountInBb(this double value)
        {
            return value <= 10 ? value.Rounded(1) : value.Rounded(0);
        }

        public static double RoundDeviation(this double value)
        {
            return Math.Round(value, 8);
        }

        /// <summary>
        /// Infinities print as their symbols. Otherwise round defaults to 2 decimals, and null
        /// prints the value unrounded; both use the invariant culture.
        /// </summary>
        public static string ToStringOrInfinityChar(this double value, int? round = 2)
        {
            if (double.IsPositiveInfinity(value))
            {
                return "∞";
            }

            if (double.IsNegativeInfinity(value))
            {
                return "-∞";
            }

            return round == null
                ? value.ToString(CultureInfo.InvariantCulture)
                : Math.Round(value, round.Value).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Invariant N2 formatting groups thousands with commas and uses a dot for decimals.
        /// 3000000 takes the first branch: 3 becomes 3.00, then 3M. 1234 becomes 1,234.00, then
        /// 1,234, while 1234.5 stays 1,234.50.
        /// </summary>
        public static string ToStringWithComma(this double value)
        {
            if (value >= 1000000 && (int) value%1000000 == 0)
            {
                int mly = (int) value/1000000;
                string res = mly.ToString("N2", CultureInfo.InvariantCulture);
                if (res.EndsWith(".00") || res.EndsWith(",00"))
                {
                    res = res.Substring(0, res.Length - 3);
                }

                return res + "M";
            }
            else
            {
                string res = value.ToString("N2", CultureInfo.InvariantCulture).RemoveSpaces();
                if (res.EndsWith(".00") || res.EndsWith(",00"))
                {
                    res = res.Substring(0, res.Length - 3);
                }
                return res;
            }
        }

        public static string ToInvariantString(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
