using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Compares, equates and hashes items by a key taken from each item: as a comparer it sorts
    /// by the key, as an equality comparer two items are equal when their keys are. With useCache
    /// each item's key is computed once.
    /// </summary>
    public class ComparerLamda<T> : IComparer<T>, IEqualityComparer<T>
    {
        private readonly Func<T, object> _key;
        private readonly Func<T, int> _hash;
        private readonly Dictionary<T, object> _cache;

        public ComparerLamda(Func<T, object> key, Func<T, int> hash, bool useCache = false)
        {
            _key = key;
            _hash = hash;
            if (useCache)
                _cache = new Dictionary<T, object>();
        }

        private object GetKey(T item)
        {
            if (_cache == null || item == null)
                return _key(item);

            lock (_cache)
            {
                if (!_cache.TryGetValue(item, out var key))
                {
                    key = _key(item);
                    _cache.Add(item, key);
                }
                return key;
            }
        }

        public int Compare(T x, T y)
        {
            return Comparer<object>.Default.Compare(GetKey(x), GetKey(y));
        }

        public bool Equals(T x, T y)
        {
            return object.Equals(GetKey(x), GetKey(y));
        }

        public int GetHashCode(T obj)
        {
            return _hash(obj);
        }
    }
}
