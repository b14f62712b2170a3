using Common;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// A filter group ready for checking: the group and a shared reference to the check proxy of
    /// the filter it is built on.
    /// </summary>
    public class FilterGroupProxy
    {
        public FilterGroup FilterGroup;
        public ushort FilterGroupShortId;
        public ObjectReference<FilterCheckProxy> Filter;

        public int GroupId => FilterGroup.Id;
        public FilterCheckProxy FilterCheck => Filter?.Value;
    }
}
