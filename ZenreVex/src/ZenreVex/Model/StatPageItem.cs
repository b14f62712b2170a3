using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// One element placed on a stat page (tab): a stats table, a diagram, a nested popup, notes or hands.
    /// </summary>
    [ProtoContract]
    public class StatPageItem : ProtoObject, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int IdInPage;

        [ProtoMember(2)]
        public Rect Bounds;

        [ProtoMember(3)]
        public ProtoObject Content;

        [ProtoMember(4)]
        public DisplayOptions DisplayOptions;

        [ProtoMember(5)]
        public bool IsDisplayOptionsHidden;

        [ProtoMember(6)]
        public BorderOptions Border = new BorderOptions { EdgeValue = 0 };

        public int? ContentFilterId => (Content as IFilterContainer)?.FilterId;

        public bool ShouldBeShownIfStatisticsProhibited => (Content as StatsTable)?.HasCellToShowIfStatisticsProhibited == true;

        public bool ShowOnHero() => Content is StatsTable table && table.ShowOnHero;

        public bool HasSameId(StatPageItem other) => IdInPage == other.IdInPage;

        public DisplayOptions GetOrCreateDisplayOptions()
        {
            if (DisplayOptions == null)
            {
                DisplayOptions = new DisplayOptions();
            }

            return DisplayOptions;
        }

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
        {
            if (DisplayOptions != null)
            {
                foreach (var id in DisplayOptions.GetFiltersToImport(importedItemsIds))
                    yield return id;
            }

            if (Content is IHasFiltersToImport content)
            {
                foreach (var id in content.GetFiltersToImport(importedItemsIds))
                    yield return id;
            }
        }
    }
}
