using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A set of tabs (stat pages); a popup can also sit inside a stat page item as nested tabs.
    /// </summary>
    [ProtoContract]
    public class Popup : ProtoObject, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public List<StatPage> StatPages = new List<StatPage>();

        [ProtoMember(2)]
        public PopupTabsPlacement TabsPlacement;

        [ProtoMember(3)]
        public string Background = "#353535";

        [ProtoMember(4)]
        public bool IsSmallerTabsSize;

        public Popup Clone() => this.CloneByProto();

        /// <summary>
        /// Items of every page, nested popups' items included.
        /// </summary>
        public IEnumerable<StatPageItem> GetAllStatPageItems()
        {
            foreach (var item in StatPages.SelectMany(page => page.StatPageItems))
            {
                yield return item;

                if (item.Content is Popup nested)
                {
                    foreach (var nestedItem in nested.GetAllStatPageItems())
                        yield return nestedItem;
                }
            }
        }

        public IEnumerable<StatsTableCell> GetAllCells() =>
            GetAllStatPageItems().Select(item => item.Content).OfType<StatsTable>().SelectMany(table => table.Cells);

        /// <summary>
        /// The filter of each item and cell that holds one (filter containers and filter stats).
        /// </summary>
        public IEnumerable<FilterContainer> GetAllFilterContainers() =>
            GetAllStatPageItems().Select(item => item.ContentFilterId)
                .Concat(GetAllCells().Select(cell => cell.ContentFilterId))
                .Where(id => id != null)
                .Select(id => new FilterContainer { FilterId = id.Value });

        public IEnumerable<NotesContainer> GetAllNotesContainers() =>
            GetAllStatPageItems().Select(item => item.Content).OfType<NotesContainer>();

        public IEnumerable<NotesContainer> GetAllNotesContainersDistinct() =>
            GetAllNotesContainers().GroupBy(container => container.NoteGroupTitle).Select(group => group.First());

        public IEnumerable<int> GetAllFilterGroupIds() =>
            GetAllFilterContainers().Select(container => container.FilterId.GetFilter()).Where(filter => filter != null)
                .SelectMany(filter => filter.GroupsIds.Concat(filter.BoardGroupsIds)).Distinct();

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds) =>
            StatPages.SelectMany(page => page.StatPageItems).SelectMany(item => item.GetFiltersToImport(importedItemsIds));

        /// <summary>
        /// The filters this popup uses and the filters they depend on, each once; usedFilters
        /// collects the ids already taken, so a filter shared by several popups is given once.
        /// </summary>
        public IEnumerable<Filter> GetFiltersToImportWithDependancies(HashSet<int> usedFilters)
        {
            var ids = new Queue<int>(GetFiltersToImport(usedFilters).ToList());
            while (ids.Count > 0)
            {
                var id = ids.Dequeue();
                if (!usedFilters.Add(id))
                    continue;

                var filter = id.GetFilter();
                if (filter == null)
                    continue;

                yield return filter;

                foreach (var dependency in filter.GetDependancyFilterIds())
                    ids.Enqueue(dependency);
            }
        }
    }
}
