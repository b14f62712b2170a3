using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> EnumerateCatch<T>(this IEnumerable<T> en, SessionAdvanced log)
        {
            return new TryCatchEnumerator<T>(en, log).ToIEnumerable();
        }

        /// <summary>
        /// Returns the items that come after the first one equal to itemToStart. If no item
        /// matches, the result is empty.
        /// </summary>
        public static IEnumerable<T> EnumerateAfter<T>(this IEnumerable<T> en, T itemToStart)
        {
            var found = false;
            foreach (var item in en)
            {
                if (found) yield return item;
                if (!found && Equals(item, itemToStart))
                {
                    found = true;
                }
            }
        }
        
        
    }
}
