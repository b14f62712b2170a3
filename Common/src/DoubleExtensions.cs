using System;
using System.Globalization;

namespace Common
{
    /// <summary>Tolerant comparisons and rounding of doubles.</summary>
    public static class DoubleExtensions
    {
        public const double DefaultEpsilon = 1e-05;

        public static bool IsAlmostZero(this double value, double epsilon = DefaultEpsilon)
        {
            return Math.Abs(value) < epsilon;
        }

        public static bool IsAlmostEqual(this double value, double other, double epsilon = DefaultEpsilon)
        {
            return Math.Abs(value - other) < epsilon;
        }

        /// <summary>Two missing values are equal; a missing value equals no number.</summary>
        public static bool IsAlmostEqual(this double? value, double? other, double epsilon = DefaultEpsilon)
        {
            if (value == null || other == null)
                return value == null && other == null;

            return value.Value.IsAlmostEqual(other.Value, epsilon);
        }

        public static bool IsGreaterZero(this double value, double epsilon = DefaultEpsilon)
        {
            return value > epsilon;
        }

        public static bool IsLessZero(this double value, double epsilon = DefaultEpsilon)
        {
            return value < -epsilon;
        }

        /// <summary>value &lt;= other, with equality judged within epsilon.</summary>
        public static bool IsLessOrEqual(this double value, double other, double epsilon = DefaultEpsilon)
        {
            return value < other + epsilon;
        }

        /// <summary>Rounded to the given number of decimals, halves away from zero.</summary>
        public static double Rounded(this double value, int digits = 0)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static string ToStringInv(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>value &lt; other by more than epsilon.</summary>
        public static bool IsLess(this double value, double other, double epsilon = DefaultEpsilon)
        {
            return value < other - epsilon;
        }

        /// <summary>value &gt; other by more than epsilon.</summary>
        public static bool IsGreater(this double value, double other, double epsilon = DefaultEpsilon)
        {
            return value > other + epsilon;
        }

        /// <summary>value &gt;= other, with equality judged within epsilon.</summary>
        public static bool IsGreaterOrEqual(this double value, double other, double epsilon = DefaultEpsilon)
        {
            return value > other - epsilon;
        }

        public static double Abs(this double value)
        {
            return Math.Abs(value);
        }
    }
}
