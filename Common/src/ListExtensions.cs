using System;
using System.Collections.Generic;

namespace Common
{
    public static class ListExtensions
    {
        /// <summary>The item after the given one, or default(T) when it is the last or not in the list.</summary>
        public static T NextTo<T>(this IList<T> list, T item)
        {
            var index = list.IndexOf(item);
            return index < 0 || index + 1 >= list.Count ? default(T) : list[index + 1];
        }

        /// <summary>The index of the first item that matches, or -1.</summary>
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Turns the list round by shift places: each item moves shift places on (back for a
        /// negative shift), and the items pushed past the end come in again at the start.
        /// </summary>
        public static void Shift<T>(this List<T> list, int shift)
        {
            if (list.Count == 0)
                return;
            var items = list.ToArray();
            for (var i = 0; i < items.Length; i++)
            {
                list[((i + shift) % items.Length + items.Length) % items.Length] = items[i];
            }
        }
    }
}
