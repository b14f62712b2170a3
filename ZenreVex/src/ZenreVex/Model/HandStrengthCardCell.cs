using h2ncoreNet;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// One hand strength condition: per street, the hand values and board types that satisfy it
    /// (a zero mask sets no condition on that street).
    /// </summary>
    [ProtoContract]
    public class HandStrengthCardCell : ProtoObject
    {
        [ProtoMember(1)]
        public RelevantHandValue FlopRelevantHandValueMask;

        [ProtoMember(2)]
        public RelevantHandValue TurnRelevantHandValueMask;

        [ProtoMember(3)]
        public RelevantHandValue RiverRelevantHandValueMask;

        [ProtoMember(4)]
        public RelevantFlopType FlopBoardMask;

        [ProtoMember(5)]
        public RelevantTurnType TurnBoardMask;

        [ProtoMember(6)]
        public RelevantRiverType RiverBoardMask;

        /// <summary>
        /// A hand value condition needs the player's hole cards.
        /// </summary>
        public bool RequiresKnowCards => FlopRelevantHandValueMask != 0 || TurnRelevantHandValueMask != 0 || RiverRelevantHandValueMask != 0;

        /// <summary>
        /// Any condition depends on the board being dealt.
        /// </summary>
        public bool RequiresBoardHit => !IsEmpty;

        public bool IsEmpty => !RequiresKnowCards && FlopBoardMask == 0 && TurnBoardMask == 0 && RiverBoardMask == 0;

        public dalbeRel.Streets? LastStreet()
        {
            if (RiverRelevantHandValueMask != 0 || RiverBoardMask != 0)
                return dalbeRel.Streets.River;
            if (TurnRelevantHandValueMask != 0 || TurnBoardMask != 0)
                return dalbeRel.Streets.Turn;
            if (FlopRelevantHandValueMask != 0 || FlopBoardMask != 0)
                return dalbeRel.Streets.Flop;

            return null;
        }
    }
}
