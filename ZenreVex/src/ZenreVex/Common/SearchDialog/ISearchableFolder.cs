/*
 * Folder node in a searchable tree that returns its child folders and items, with a flag marking
 * whether any search hits lie beneath it.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchableFolder
    {
        IEnumerable<ISearchableFolder> GetChildSearhableFolders();
        IEnumerable<ISearchableItem> GetChildSearchableItems();
        /// <summary>
        /// Settable, so a search pass can record on each folder whether items below it matched.
        /// </summary>
        bool HasSearchHitedItems { get; set; }
    }
}
