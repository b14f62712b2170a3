using System;

namespace Common
{
    public static class TimeSpanExtensions
    {
        /// <summary>How many times the divisor fits into the span, e.g. 6 minutes / 10 minutes = 0.6.</summary>
        public static double Divide(this TimeSpan span, TimeSpan divisor)
        {
            return span.Ticks / (double) divisor.Ticks;
        }

        /// <summary>The span taken factor times, e.g. 60 seconds * 3 = 180 seconds.</summary>
        public static TimeSpan Multiply(this TimeSpan span, double factor)
        {
            return TimeSpan.FromTicks((long)(span.Ticks * factor));
        }
    }
}
