using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Shows the number of hands of the player that hit a filter.
    /// </summary>
    [ProtoContract]
    public class HandsCounterCellContent : ProtoObject, IFilterContainer, IAlignable, IHasFontOptions, IHasTemplatableFontOptions, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public FontOptions FontOptions
        {
            get => TemplatableFontOptions?.Value;
            set => (TemplatableFontOptions ?? (TemplatableFontOptions = new Templatable<FontOptions>())).SetCustomValue(value);
        }

        public HandsCounterCellContent()
        {
        }

        public HandsCounterCellContent(int filterId)
        {
            FilterId = filterId;
        }

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
        {
            yield return FilterId;
        }
    }
}
