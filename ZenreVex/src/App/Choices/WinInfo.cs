using System.Collections.Generic;
using ProtoBuf;

namespace App.Choices
{
    /// <summary>
    /// Protobuf contract: the result of a PokerMaster hand (StateDetails.WinInfo), one entry per pot.
    /// The server may send an entry twice. Tag 1 is the wire contract.
    /// </summary>
    [ProtoContract]
    public class WinInfo
    {
        [ProtoMember(1)]
        public List<PotEntry> Entries { get; set; } = new List<PotEntry>();
    }
}
