using System;
using System.Collections.Generic;

namespace Common
{
    public static class CollectionExtentions
    {
        /// <summary>Adds the key or replaces its value.</summary>
        public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>The value of the key, or default(TValue) when the key is absent.</summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>Removes the item when the list holds it; true when it was removed.</summary>
        public static bool RemoveIfExists<T>(this IList<T> list, T item)
        {
            return list.Contains(item) && list.Remove(item);
        }

        /// <summary>Removes the key when the dictionary holds it; true when it was removed.</summary>
        public static bool RemoveIfExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.Remove(key);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
