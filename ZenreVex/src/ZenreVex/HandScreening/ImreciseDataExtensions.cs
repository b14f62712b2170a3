/*
 * Wraps a plain value in a base ValidatedValue, which flags no value as inconsistent, and tests
 * whether a wrapper is null or holds default(T), for example 0 for int or null for string.
 */
using ByteReading;

namespace ZenreVex.HandScreening
{
    public static class ImreciseDataExtensions
    {
        public static ValidatedValue<T> ToImpreciseData<T>(this T value)
        {
            return new ValidatedValue<T>(value);
        }

        public static bool IsNullOrDefault<T>(this ValidatedValue<T> value)
        {
            return value == null || object.Equals(value.Current(), default(T));
        }
    }
}
