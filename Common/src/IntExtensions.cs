using System;
using System.Globalization;

namespace Common
{
    public static class IntExtensions
    {
        /// <summary>Thousands separated by commas: 1234567 gives "1,234,567".</summary>
        public static string ToStringWithComma(this int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>A window handle passed on as a number.</summary>
        public static IntPtr ToIntPtr(this int value)
        {
            return new IntPtr(value);
        }
    }
}
