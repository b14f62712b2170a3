/*
 * Date helpers: a near-equality test within a millisecond tolerance, and the start of the week
 * that holds a date.
 */
using System;

namespace Common
{
    public static class DateTimeExtensions
    {
        public static bool AlmostEqual(this DateTime dateTime, DateTime other, double deviationMs = 1)
        {
            return Math.Abs((dateTime - other).TotalMilliseconds) < deviationMs;
        }

        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // For a Wednesday with weeks starting on Monday, 3 - 1 = 2, so the result is two days
            // back. A Sunday gives 0 - 1 = -1, wrapped to 6. Date then drops the time of day.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
                diff += 7;

            return dt.AddDays(-1 * diff).Date;
        }
    }
}
