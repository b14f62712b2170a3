using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// A bet size for bet sizing stats: the action and hand stage, the amount and effective stack
    /// ranges in one unit (BB, M, pot or previous action), and all-in conditions. IdShort (up to 63)
    /// keys its data in BetSizingDataSet.
    /// </summary>
    [ProtoContract]
    public class BetSizingOption
    {
        [ProtoMember(1)]
        public int IdShort;

        [ProtoMember(2)]
        public string Description;

        [ProtoMember(3)]
        public ActionTypes ActionType;

        [ProtoMember(4)]
        public HandStage HandStage;

        [ProtoMember(5)]
        public Range AmountRange = Range.ZeroToInf;

        [ProtoMember(6)]
        public Range StacksizeToXRange = Range.ZeroToInf;

        [ProtoMember(7)]
        public bool IsAllin;

        [ProtoMember(8)]
        public bool NotAllin;

        [ProtoMember(9)]
        public bool InBB;

        [ProtoMember(10)]
        public bool InM;

        [ProtoMember(11)]
        public bool ToPot;

        [ProtoMember(12)]
        public bool ToPrevAction;
    }
}
