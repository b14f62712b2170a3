using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Common;

namespace ZenreVex.Common.Controls.ViewModels
{
    /// <summary>
    /// Holds the keys of all items and loads the items one by one, in key order, only when asked to.
    /// The initial values stand for the first keys and are shown at once.
    /// </summary>
    public abstract class LazyObservableCollection<TKey, TValue> : ObservableCollection<TValue>
    {
        private readonly List<TKey> keys;

        private readonly SessionAdvanced log;

        private int nextKeyIndex;

        private int generation;

        /// <summary>Set to stop the loading now running; the next LoadNextAsync(count) starts anew.</summary>
        public bool CancelLoadingRequested { get; set; }

        /// <summary>When set, loading a chunk stops at the first key whose item cannot be loaded.</summary>
        public bool BreakOnFails { get; set; }

        protected LazyObservableCollection(List<TKey> keys, List<TValue> initialValues = null, SessionAdvanced log = null)
        {
            this.keys = keys ?? new List<TKey>();
            this.log = log;
            if (initialValues != null)
            {
                foreach (var value in initialValues)
                    Add(value);
                nextKeyIndex = Math.Min(initialValues.Count, this.keys.Count);
            }
        }

        public abstract TValue LoadItem(TKey key);

        /// <summary>
        /// Loads the item of the next key and adds it; null when no key is left or the item could not be loaded.
        /// </summary>
        public virtual async Task<TValue> LoadNextAsync()
        {
            if (nextKeyIndex >= keys.Count)
                return default;

            var key = keys[nextKeyIndex++];
            var startGeneration = generation;
            TValue item;
            try
            {
                item = await Task.Run(() => LoadItem(key));
            }
            catch (Exception ex)
            {
                log?.LogException("Loading of a lazy collection item failed", ex);
                return default;
            }

            // The collection was cleared while the item was loading: the item no longer belongs here.
            if (item == null || startGeneration != generation)
                return default;

            Add(item);
            return item;
        }

        /// <summary>
        /// Loads up to count more items; keys whose item fails are skipped unless BreakOnFails is set.
        /// </summary>
        public async Task LoadNextAsync(int count)
        {
            CancelLoadingRequested = false;
            var startGeneration = generation;
            var loaded = 0;
            while (loaded < count && nextKeyIndex < keys.Count && !CancelLoadingRequested && startGeneration == generation)
            {
                if (await LoadNextAsync() != null)
                    loaded++;
                else if (BreakOnFails)
                    break;
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            nextKeyIndex = 0;
            generation++;
        }
    }
}
