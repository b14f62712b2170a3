/*
 * Protobuf-serialized pair of integer counts, cases and opportunities.
 */
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public struct CasesOpps
    {
        /// <summary>
        /// Tags 1 and 2 identify the fields in serialized data, so they must stay stable.
        /// </summary>
        [ProtoMember(1)]
        public int Cases;

        [ProtoMember(2)]
        public int Opps;
    }
}
