using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A postflop diagram (hands by filter groups) of a filter, placed in a stats table cell.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramCellContent : ProtoObject, IFilterContainer, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public bool IsVertical;

        [ProtoMember(3)]
        public bool ShowPercents;

        [ProtoMember(4)]
        public bool ShowHandsCount;

        [ProtoMember(5)]
        public bool ShowWeakHandsPercent;

        [ProtoMember(6)]
        public bool IndicatorsHasEqualSizes;

        [ProtoMember(7)]
        public bool DivideValuesByWtsd;

        [ProtoMember(8)]
        public bool IsOptionsPersonal;

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
        {
            yield return FilterId;
        }
    }
}
