/*
 * Small array helpers: they take the second-to-last string, copy a contiguous slice, and compare
 * two arrays element by element.
 */
namespace Common
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// For {"a","b","c"} this returns "b"; an array with fewer than two items throws.
        /// </summary>
        public static string Penult(this string[] array) => array[array.Length - 2];

        public static T[] GetRange<T>(this T[] array, int startingIndex, int count)
        {
            var slice = new T[count];

            for (int i = 0; i < count; i++)
            {
                // Indexes past the end of the source throw IndexOutOfRangeException rather than
                // shortening the slice.
                slice[i] = array[startingIndex + i];
            }

            return slice;
        }

        public static bool ContainsEqualItems<T>(
            this T[] array,
            T[] otherArray)
        {
            if (array.Length != otherArray.Length) return false;

            for (int i = 0; i < array.Length; i++)
            {
                // The static object.Equals accepts null in either position, so two null items
                // count as equal.
                if (!Equals(array[i], otherArray[i])) return false;
            }

            return true;
        }
    }
}
