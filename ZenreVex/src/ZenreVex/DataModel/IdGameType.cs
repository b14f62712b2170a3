/*
 * Protobuf-serialized pair of an integer id and a game types range.
 */
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public struct IdGametype
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public GameTypesRange GameTypesRange;
    }
}
