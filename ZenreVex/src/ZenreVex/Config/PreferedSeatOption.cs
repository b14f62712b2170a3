/*
 * Pairs a table size with a preferred seat, serialized with protobuf; the parameterless
 * constructor lets protobuf-net create instances when reading.
 */
using ProtoBuf;
using Common;

namespace ZenreVex.Config
{
    [ProtoContract]
    [ViewModel(typeof(PreferedSeatOptionViewModel))]
    public class PreferedSeatOption
    {
        [ProtoMember(1)]
        public int TableSize;
        [ProtoMember(2)]
        public int PreferedSeat;

        public PreferedSeatOption()
        { }

        public PreferedSeatOption(int tableSize, int preferedSeat)
        {
            TableSize = tableSize;
            PreferedSeat = preferedSeat;
        }
    }
}
