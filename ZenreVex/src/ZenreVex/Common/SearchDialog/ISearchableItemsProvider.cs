/*
 * Returns the searchable items that a search dialog runs over.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchableItemsProvider
    {
        IEnumerable<ISearchableItem> GetSearchableItems();
    }
}
