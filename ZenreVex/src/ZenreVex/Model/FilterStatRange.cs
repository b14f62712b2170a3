using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A condition on a player's stat: the value of the filter FilterId must lie in Range, with at
    /// least MinOpportuniesCount opportunities.
    /// </summary>
    [ProtoContract]
    public class FilterStatRange
    {
        [ProtoMember(1)]
        public int FilterId;

        [ProtoMember(2)]
        public Range Range = new Range(0, 100);

        [ProtoMember(3)]
        public int MinOpportuniesCount;

        public string GetDescription()
        {
            var description = Range.GetDescription(MultyEntityExtensions.FindEntity<Filter>(FilterId)?.Name);
            return MinOpportuniesCount > 0 ? $"{description} ({MinOpportuniesCount}+)" : description;
        }
    }
}
