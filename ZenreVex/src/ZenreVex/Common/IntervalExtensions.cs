/*
 * Range membership and range-intersection tests for ints and doubles.
 */
using Common;

namespace ZenreVex.Common
{
    public static class IntervalExtensions
    {
        public static bool IsInRange(this int value, int left, int right)
        {
            return value >= left && value <= right;
        }

        /// <summary>
        /// Orders the limits first, so 5 with limits 9 and 3 is tested against 3..9 and gives true.
        /// </summary>
        public static bool IsInRangeUknownOrder(this int value, int limit1, int limit2)
        {
            int left = limit1 <= limit2 ? limit1 : limit2;
            int right = limit1 == left ? limit2 : limit1;

            return value >= left && value <= right;
        }

        /// <summary>
        /// Both ranges are widened by tolerance on each side, and the test is inclusive, so [0,1]
        /// and [1,2] intersect even with zero tolerance.
        /// </summary>
        public static bool IsRangesIntersect(double left1, double right1, double left2, double right2,
            double tolerance = 0)
        {
            left1 -= tolerance;
            left2 -= tolerance;
            right1 += tolerance;
            right2 += tolerance;

            if (left1 >= left2 && left1 <= right2)
            {
                return true;
            }

            return left2 >= left1 && left2 <= right1;
        }

        /// <summary>
        /// Uses strict comparisons, so with zero tolerance [0,1] and [1,2] do not overlap. Ranges
        /// with equal starts or equal ends, identical ranges included, count as overlapping through
        /// the IsAlmostEqual check.
        /// </summary>
        public static bool IsRangesOverlapped(double left1, double right1, double left2, double right2,
            double tolerance = 0)
        {
            left1 -= tolerance;
            left2 -= tolerance;
            right1 += tolerance;
            right2 += tolerance;

            if (left1 > left2 && left1 < right2)
            {
                return true;
            }

            if (left2 > left1 && left2 < right1)
            {
                return true;
            }

            if (left1.IsAlmostEqual(left2, tolerance) || right1.IsAlmostEqual(right2, tolerance))
            {
                return true;
            }

            return false;
        }
    }
}
