using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// All values kept in memory by the key taken from each value; LoadAll reads them from the
    /// store, Save replaces one in memory and writes it through to the store.
    /// </summary>
    public class KeyValueRepository<TKey, TValue> where TValue : class
    {
        private readonly IKeyValueRepositorySaveLoad<TKey, TValue> _saveLoad;
        private readonly Func<TValue, TKey> _keySelector;
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public KeyValueRepository(IKeyValueRepositorySaveLoad<TKey, TValue> saveLoad, Func<TValue, TKey> keySelector)
        {
            _saveLoad = saveLoad;
            _keySelector = keySelector;
        }

        public void LoadAll()
        {
            var values = _saveLoad.LoadAll();
            lock (_items)
            {
                _items.Clear();
                foreach (var value in values)
                    _items[_keySelector(value)] = value;
            }
        }

        /// <summary>The stored value for the key, or null.</summary>
        public TValue Get(TKey key)
        {
            lock (_items)
            {
                TValue value;
                return _items.TryGetValue(key, out value) ? value : null;
            }
        }

        public void Save(TValue value)
        {
            var key = _keySelector(value);
            lock (_items)
                _items[key] = value;
            _saveLoad.Save(key, value);
        }
    }
}
