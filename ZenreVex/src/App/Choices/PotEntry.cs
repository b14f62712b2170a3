using System.Linq;
using ProtoBuf;

namespace App.Choices
{
    /// <summary>
    /// Protobuf contract: one pot of a PokerMaster hand's result, the players it was shared by and
    /// what each of them took (parallel arrays). Tags 1 and 2 are the wire contract.
    /// </summary>
    [ProtoContract]
    public class PotEntry
    {
        [ProtoMember(1)]
        public CardRef[] Players { get; set; } = new CardRef[0];

        [ProtoMember(2)]
        public long[] Amounts { get; set; } = new long[0];

        /// <summary>
        /// The same pot: the same players taking the same amounts.
        /// </summary>
        public bool IsSameAs(PotEntry other)
        {
            return other != null
                   && Amounts.SequenceEqual(other.Amounts)
                   && Players.Select(p => p?.Uuid).SequenceEqual(other.Players.Select(p => p?.Uuid));
        }
    }
}
