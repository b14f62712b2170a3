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
    }
}
