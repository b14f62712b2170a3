using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo.Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Zero-based position of the first match, or -1 when nothing matches.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> en, Func<T, bool> predicate)
        {
            int i = 0;
            foreach (var item in en)
            {
                if (predicate.Invoke(item))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        // Generic version for List<K>
        public static T MaxOrDefault<T, K>(this List<K> en, Func<K, T> func)
        {
            if (en.Count == 0)
            {
                return default(T); // Return default value if sequence is empty
            }
            else
            {
                return en.Max(func);
            }
        }

        // Generic version for IEnumerable<K> where T is comparable
        public static T MaxOrDefault<T, K>(this IEnumerable<K> en, Func<K, T> func)
            where T : IComparable
        {
            // Handle case when en is empty
            T max = default(T);
            bool isFirstIteration = true;

            // Iterate over each element in 'en'
            foreach (var item in en)
            {
                if (isFirstIteration || func(item).CompareTo(max) > 0)
                {
                    max = func(item);
                    if (isFirstIteration)
                    {
                        isFirstIteration = false;
                    }
                }
            }

            return max;
        }
    }
}
