using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Common
{
    public static class LinqExtensions
    {
        /// <summary>The items that are not null.</summary>
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items)
        {
            return items.Where(item => item != null);
        }

        /// <summary>The items that are not equal to the given one.</summary>
        public static IEnumerable<T> NotEqual<T>(this IEnumerable<T> items, T excluded)
        {
            return items.Where(item => !Equals(item, excluded));
        }

        public static string AggregateToStr<T>(this IEnumerable<T> items, string separator = ", ")
        {
            return string.Join(separator, items);
        }

        public static string AggregateToStr<T>(this IEnumerable<T> items, Func<T, string> toString, string separator = "")
        {
            return string.Join(separator, items.Select(toString));
        }

        public static List<TResult> ToList<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return items.Select(selector).ToList();
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        public static bool Contains<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items.Any(predicate);
        }

        /// <summary>True when at most one item matches.</summary>
        public static bool IsAtMostSingle<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items.Where(predicate).Take(2).Count() <= 1;
        }

        /// <summary>True when the sequence has at least count items.</summary>
        public static bool CountAtLeast<T>(this IEnumerable<T> items, int count)
        {
            return items.Take(count).Count() >= count;
        }

        /// <summary>True when at least count items match.</summary>
        public static bool CountAtLeast<T>(this IEnumerable<T> items, int count, Func<T, bool> predicate)
        {
            return items.Where(predicate).Take(count).Count() >= count;
        }

        /// <summary>The first item with the greatest key, or default(T) for an empty sequence.</summary>
        public static T FirstWithMaxValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            return FirstBy(items, key, 1);
        }

        /// <summary>The first item with the smallest key, or default(T) for an empty sequence.</summary>
        public static T FirstWithMinValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            return FirstBy(items, key, -1);
        }

        private static T FirstBy<T, TKey>(IEnumerable<T> items, Func<T, TKey> key, int sign)
        {
            var comparer = Comparer<TKey>.Default;
            var found = false;
            var best = default(T);
            var bestKey = default(TKey);
            foreach (var item in items)
            {
                var itemKey = key(item);
                if (!found || sign * comparer.Compare(itemKey, bestKey) > 0)
                {
                    found = true;
                    best = item;
                    bestKey = itemKey;
                }
            }
            return best;
        }

        /// <summary>Sorts the list in place by the key (stable) and returns it.</summary>
        public static List<T> SortBy<T, TKey>(this List<T> list, Func<T, TKey> key, IComparer<TKey> comparer = null)
        {
            var sorted = list.OrderBy(key, comparer ?? Comparer<TKey>.Default).ToList();
            list.Clear();
            list.AddRange(sorted);
            return list;
        }

        /// <summary>Removes every item that matches.</summary>
        public static void RemoveAll<T>(this ICollection<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items.Where(predicate).ToList())
                items.Remove(item);
        }

        /// <summary>Removes every item that matches.</summary>
        public static void Remove<T>(this ICollection<T> items, Func<T, bool> predicate)
        {
            RemoveAll(items, predicate);
        }

        /// <summary>Removes the first item that matches; true when one was removed.</summary>
        public static bool RemoveFirst<T>(this ICollection<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                    return items.Remove(item);
            }
            return false;
        }

        /// <summary>Puts newItem in the place of every item that matches.</summary>
        public static void Replace<T>(this IList<T> items, Func<T, bool> predicate, T newItem)
        {
            for (var i = 0; i < items.Count; i++)
            {
                if (predicate(items[i]))
                    items[i] = newItem;
            }
        }

        public static void AddIfNotContains<T>(this ICollection<T> items, T item)
        {
            if (!items.Contains(item))
                items.Add(item);
        }

        /// <summary>Adds the value to the list kept under the key, creating the list first.</summary>
        public static void AddOrAddToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            List<TValue> list;
            if (!dictionary.TryGetValue(key, out list))
            {
                list = new List<TValue>();
                dictionary[key] = list;
            }
            list.Add(value);
        }

        /// <summary>
        /// The first item matching the predicate; when none does, an item built by the constructor
        /// taking args (each converted to the parameter's type) is added and returned.
        /// </summary>
        public static T GetOrCreate<T>(this IList<T> items, Func<T, bool> predicate, params object[] args)
        {
            foreach (var item in items)
                if (predicate(item))
                    return item;

            var ctor = typeof(T).GetConstructors().First(c => c.GetParameters().Length == args.Length);
            var values = ctor.GetParameters()
                .Select((p, i) => args[i] is IConvertible && args[i].GetType() != p.ParameterType ? Convert.ChangeType(args[i], p.ParameterType) : args[i])
                .ToArray();
            var created = (T) ctor.Invoke(values);
            items.Add(created);
            return created;
        }

        /// <summary>The value of the key, created with new TValue() and stored first when absent.</summary>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = new TValue();
                dictionary[key] = value;
            }
            return value;
        }

        public static ObservableCollection<TResult> ToObservableCollection<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return new ObservableCollection<TResult>(items.Select(selector));
        }

        /// <summary>The smallest key, or default(TResult) for an empty sequence.</summary>
        public static TResult MinOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            var keys = items.Select(selector).ToList();
            return keys.Count == 0 ? default(TResult) : keys.Min();
        }

        /// <summary>The greatest key, or default(TResult) for an empty sequence.</summary>
        public static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            var keys = items.Select(selector).ToList();
            return keys.Count == 0 ? default(TResult) : keys.Max();
        }

        /// <summary>The items while they enumerate; an exception ends the sequence and is logged to log (when given).</summary>
        public static IEnumerable<T> CatchExceptions<T>(this IEnumerable<T> items, SessionAdvanced log = null)
        {
            return items.EnumerateCatch(log);
        }

        /// <summary>The first item of each key; hash gives the hash code the keys are grouped by.</summary>
        public static IEnumerable<T> DistinctBy<T, TKey, THash>(this IEnumerable<T> items, Func<T, TKey> key, Func<T, THash> hash)
        {
            return items.Distinct(new LambdaEqualityComparer<T>((a, b) => Equals(key(a), key(b)), x => hash(x)?.GetHashCode() ?? 0));
        }

        /// <summary>True when every item equals the first (and for an empty sequence).</summary>
        public static bool AllEqual<T>(this IEnumerable<T> items)
        {
            var list = items.ToList();
            return list.All(item => Equals(item, list[0]));
        }

        /// <summary>The same items, each as many times, in any order.</summary>
        public static bool ContainstSameElementsRegardlessOrder<T>(this IEnumerable<T> items, IEnumerable<T> other)
        {
            if (items == null || other == null)
                return items == null && other == null;
            var counts = new Dictionary<T, int>();
            var nulls = 0;
            foreach (var item in items)
            {
                if (item == null) nulls++;
                else counts[item] = counts.GetValue(item) + 1;
            }
            foreach (var item in other)
            {
                if (item == null) nulls--;
                else counts[item] = counts.GetValue(item) - 1;
            }
            return nulls == 0 && counts.Values.All(count => count == 0);
        }

        private class LambdaEqualityComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> _equals;
            private readonly Func<T, int> _hash;

            public LambdaEqualityComparer(Func<T, T, bool> equals, Func<T, int> hash)
            {
                _equals = equals;
                _hash = hash;
            }

            public bool Equals(T x, T y) => _equals(x, y);

            public int GetHashCode(T obj) => _hash(obj);
        }
    }
}
