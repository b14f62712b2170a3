using HandModels;
using ProtoBuf;

namespace App.Choices
{
    /// <summary>
    /// Protobuf contract: the settings of a PokerMaster room (StateDetails.Settings), its id, size,
    /// blinds, ante, straddle multiplier and game type. Tags 1 to 9 are the wire contract.
    /// </summary>
    [ProtoContract]
    public class RoomSettings
    {
        [ProtoMember(1)]
        public long Id { get; set; }

        [ProtoMember(2)]
        public int TableSize { get; set; }

        [ProtoMember(3)]
        public long SmallBlind { get; set; }

        [ProtoMember(4)]
        public long BigBlind { get; set; }

        [ProtoMember(5)]
        public int Ante { get; set; }

        /// <summary>
        /// How many times two small blinds the straddle is; 0 when the room plays without one.
        /// </summary>
        [ProtoMember(6)]
        public int Straddle { get; set; }

        [ProtoMember(7)]
        public LetterCaseSet GameType { get; set; }

        [ProtoMember(8)]
        public string GameTypeName { get; set; }

        public override string ToString() => $"{Id} {GameTypeName} {TableSize}max {SmallBlind}/{BigBlind} ante {Ante} straddle {Straddle}";
    }
}
