/*
 * Returns the group key, as an object, for a report hand.
 */
using Placeholders;

namespace ZenreVex.DataView
{
    public interface IReportGroupPolicy
    {
        object GetGroup(HandRecord reportHandData);
    }
}
