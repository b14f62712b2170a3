using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class FilterGroup : MultiEntity
    {
        [ProtoMember(1)]
        public string Abbreviation;

        [ProtoMember(2)]
        public int FilterId;

        [ProtoMember(3)]
        public string Color;

        [ProtoMember(4)]
        public bool IsWeak;

        private ushort _shortId;
        /// <summary>
        /// The short id the statistics store this group under, fetched once from the registered
        /// repository (as Filter.ShortId).
        /// </summary>
        public ushort ShortId
        {
            get
            {
                if (_shortId == 0)
                {
                    _shortId = Workflow.Get<FilterGroupsIdRepository>().GetShort(Id);
                }
                return _shortId;
            }
        }
    }
}
