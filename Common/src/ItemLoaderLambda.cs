using System;

namespace Common
{
    /// <summary>
    /// An IItemLoader that loads through the given function.
    /// </summary>
    public class ItemLoaderLambda<TKey, TValue> : IItemLoader<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _load;

        public ItemLoaderLambda(Func<TKey, TValue> load)
        {
            _load = load;
        }

        public TValue LoadItem(TKey key)
        {
            return _load(key);
        }
    }
}
