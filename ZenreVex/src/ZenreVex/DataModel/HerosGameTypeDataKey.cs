/*
 * Protobuf key pairing an integer game type option id with a hero id stored as a byte.
 */
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public struct HerosGameTypeDataKey
    {
        [ProtoMember(1)]
        public int GameTypeOptionId;

        /// <summary>
        /// A byte holds only 0 to 255, so hero ids above 255 do not fit.
        /// </summary>
        [ProtoMember(2)]
        public byte HeroId;
    }
}
