/*
 * Lists an enum's defined values, or those whose bits are all set in a given value; a zero-valued
 * member always passes HasFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }
        
        public static IEnumerable<T> GetFlags<T>(T value)
        {
            return GetValues<T>().Where(h => (value as Enum).HasFlag(h as Enum));
        }
    }
}
