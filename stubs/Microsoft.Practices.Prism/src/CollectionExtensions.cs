// Stand-in for Prism 4 (Microsoft.Practices.Prism), not served by any package registry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        /// <summary>Adds the items one by one, so an observable collection raises one change per item.</summary>
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (items == null) throw new ArgumentNullException(nameof(items));

            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}
