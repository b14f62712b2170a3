/*
 * Tolerance-based double comparisons: two values count as equal only when their absolute
 * difference is strictly below the precision, which defaults to 0.0001.
 */
using System;

namespace JalriVo.Common
{
    public static class DoubleExtensions
    {
        public static bool IsEqual(this double value, double value1, double precision = 0.0001)
        {
            return Math.Abs(value - value1) < precision;
        }

        public static bool IsAlmostZero(this double value, double precision = 0.0001)
        {
            return IsEqual(value, 0, precision);
        }
    }
}
