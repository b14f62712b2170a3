/*
 * Counts cases and opportunities for one action, with the action type and a hero flag packed into
 * a single serialized byte, Mask. The getters read the action type from the three low bits and the
 * hero flag from bit 3.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class NextActionStatData
    {
        [ProtoMember(1)]
        public byte Mask;
        [ProtoMember(2)]
        public int Cases;
        [ProtoMember(3)]
        public int Opps;

        public NextActionStatData()
        {
        }

        public NextActionStatData(bool IsHerosNextAction, ActionTypes actionType)
        {
            // Action types must fit in three bits (0 to 7) for the packing to hold.
            Mask = (byte)BitHelper.PushBits(IsHerosNextAction ? 1 : 0, (int)actionType, 3);
        }

        public ActionTypes ActionType
        {
            get
            {
                return (ActionTypes)BitHelper.GetBits(Mask, 3, 0);
            }
        }

        public bool IsHerosNextAction
        {
            get
            {
                // Reads the hero flag at bit 3, so a hero mask with action type 0 (exactly 8) reads
                // as true.
                return (Mask & 8) != 0;
            }
        }

        public void Increment(bool hitCase, bool hitOpp)
        {
            // Each flag adds 0 or 1 on its own, so an opportunity can be counted without a case.
            Cases += (hitCase ? 1 : 0);
            Opps += (hitOpp ? 1 : 0);
        }
    }
}
