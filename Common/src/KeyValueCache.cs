using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Keeps loaded items by key: GetItem loads a missing item once through LoadItem (the items
    /// loader unless overridden) and caches it when it is not null; FindItem looks in the cache only.
    /// </summary>
    public class KeyValueCache<TKey, TValue> where TValue : class
    {
        public readonly Dictionary<TKey, TValue> CachedItems = new Dictionary<TKey, TValue>();

        public IItemLoader<TKey, TValue> ItemsLoader { get; set; }

        protected KeyValueCache()
        {
        }

        public KeyValueCache(Func<TKey, TValue> load) : this(new ItemLoaderLambda<TKey, TValue>(load))
        {
        }

        public KeyValueCache(IItemLoader<TKey, TValue> itemsLoader)
        {
            ItemsLoader = itemsLoader;
        }

        public virtual TValue LoadItem(TKey key)
        {
            return ItemsLoader?.LoadItem(key);
        }

        public virtual TValue GetItem(TKey key)
        {
            TValue item;
            lock (CachedItems)
            {
                if (CachedItems.TryGetValue(key, out item))
                    return item;
            }

            item = LoadItem(key);
            if (item == null)
                return null;

            lock (CachedItems)
            {
                TValue cached;
                if (CachedItems.TryGetValue(key, out cached))
                    return cached;
                CachedItems[key] = item;
            }
            return item;
        }

        public TValue FindItem(TKey key)
        {
            lock (CachedItems)
            {
                TValue item;
                return CachedItems.TryGetValue(key, out item) ? item : null;
            }
        }

        public void AddToCache(TKey key, TValue value)
        {
            lock (CachedItems)
                CachedItems[key] = value;
        }

        public void RemoveFromCache(TKey key)
        {
            lock (CachedItems)
                CachedItems.Remove(key);
        }

        public void Clear()
        {
            lock (CachedItems)
                CachedItems.Clear();
        }
    }
}
