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

        /// <summary>True when both dictionaries hold the same keys with equal values, in any order.</summary>
        public static bool ContainsEqualItems<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> other)
        {
            if (dictionary.Count != other.Count) return false;
            foreach (var pair in dictionary)
            {
                TValue value;
                if (!other.TryGetValue(pair.Key, out value) || !Equals(pair.Value, value)) return false;
            }

            return true;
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

        /// <summary>Adds the key with the value unless it is there; true when it was added.</summary>
        public static bool AddIfNotExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
                return false;
            dictionary.Add(key, value);
            return true;
        }

        public static void AddIfNotNull<T>(this ICollection<T> items, T item)
        {
            if (item != null)
                items.Add(item);
        }

        /// <summary>Adds the value to the one kept under the key, starting from 0.</summary>
        public static void AddOrIncrement<TKey>(this IDictionary<TKey, double> dictionary, TKey key, double value)
        {
            double current;
            dictionary.TryGetValue(key, out current);
            dictionary[key] = current + value;
        }

        /// <summary>Inserts the item at the start when insert is set, else adds it at the end.</summary>
        public static void AddOrInsert<T>(this IList<T> list, T item, bool insert)
        {
            if (insert)
                list.Insert(0, item);
            else
                list.Add(item);
        }

        /// <summary>Removes the given number of items from the end.</summary>
        public static void RemoveLast<T>(this IList<T> list, int count = 1)
        {
            for (var i = 0; i < count && list.Count > 0; i++)
                list.RemoveAt(list.Count - 1);
        }
    }
}
