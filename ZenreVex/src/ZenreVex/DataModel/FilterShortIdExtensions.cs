using Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The short ids the statistics store filters and filter groups under, from the id
    /// repositories the model module registers.
    /// </summary>
    public static class FilterShortIdExtensions
    {
        public static ushort GetFilterShortId(this int filterId)
        {
            return Workflow.Get<FilterIdRepository>().GetShort(filterId);
        }

        public static ushort GetFilterGroupShortId(this int filterGroupId)
        {
            return Workflow.Get<FilterGroupsIdRepository>().GetShort(filterGroupId);
        }

        public static int GetFilterGroupLongId(this ushort filterGroupShortId)
        {
            return Workflow.Get<FilterGroupsIdRepository>().GetLongId(filterGroupShortId);
        }
    }
}
