using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// A hand the user has put notes or labels on, found by its room and game number; the hand
    /// history is kept so the hand can be marked from it.
    /// </summary>
    [ProtoContract]
    public class RemarkedHand
    {
        [ProtoMember(1)]
        public long GameNumber;

        [ProtoMember(2)]
        public Rooms Room;

        [ProtoMember(3)]
        public string HandHistory;

        [ProtoMember(4)]
        public string Notes;

        [ProtoMember(5)]
        public HandLabelsSet Labels = new HandLabelsSet();

        public bool HasRemarks => !string.IsNullOrWhiteSpace(Notes) || Labels?.Labels.Count > 0;
    }
}
