/*
 * Returns the filter group for a given hand record.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public interface IHandGroupProvider
    {
        FilterGroup GetGroup(HandModels.HandRecord hand);
    }
}
