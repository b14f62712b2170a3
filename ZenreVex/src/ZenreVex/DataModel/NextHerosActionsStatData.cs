/*
 * Keeps hero action counts packed into four long counters, three 21-bit fields per long. Increment
 * bumps one field per action, AddData merges another instance field by field, and the value
 * properties unpack a case count and an opportunity count for each action. Clone merges the
 * current counts into a fresh, all-zero instance. The four counters are protobuf members, so this
 * packed layout is also the stored format.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class NextHerosActionsStatData : ICloneable<NextHerosActionsStatData>
    {
        /// <summary>
        /// Fold cases sit at bit offset 42, call cases at 21 and raise cases at 0, each 21 bits
        /// wide, so one field can hold up to 2,097,151.
        /// </summary>
        [ProtoMember(1)]
        public long FoldCallRaiseCasesHeros;
        /// <summary>
        /// Holds opportunity counts in the same fold, call and raise layout as
        /// FoldCallRaiseCasesHeros.
        /// </summary>
        [ProtoMember(2)]
        public long FoldCallRaiseOppsHeros;
        /// <summary>
        /// Bet cases sit at offset 21 and check cases at offset 0. The field at offset 42 is never
        /// incremented by Increment.
        /// </summary>
        [ProtoMember(3)]
        public long BetCheckCasesHeros;
        [ProtoMember(4)]
        public long BetCheckOppsHeros;

        /// <summary>
        /// hitCase and hitOpp are applied separately, so an opportunity can be recorded without a
        /// case. Any action type outside the five handled ones leaves every counter unchanged.
        /// </summary>
        public void Increment(ActionTypes actionType, bool hitCase, bool hitOpp)
        {
            switch (actionType)
            {
                case ActionTypes.Fold:
                    // A fold adds 1 to the 21-bit field at offset 42. Starting from 0 with hitCase
                    // true, FoldCallRaiseCasesHeros holds 1 << 42 afterwards, and only the fold
                    // field is non-zero.
                    FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 42, 1) : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 42, 1) : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Call:
                    FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 21, 1) : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 21, 1) : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Raise:
                    FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 0, 1) : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 0, 1) : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Bet:
                    BetCheckCasesHeros = hitCase ? BetCheckCasesHeros.Increment(21, 21, 1) : BetCheckCasesHeros;
                    BetCheckOppsHeros = hitOpp ? BetCheckOppsHeros.Increment(21, 21, 1) : BetCheckOppsHeros;
                    break;
                case ActionTypes.Check:
                    BetCheckCasesHeros = hitCase ? BetCheckCasesHeros.Increment(21, 0, 1) : BetCheckCasesHeros;
                    BetCheckOppsHeros = hitOpp ? BetCheckOppsHeros.Increment(21, 0, 1) : BetCheckOppsHeros;
                    break;
            }
        }

        /// <summary>
        /// Adds each 21-bit field of data into the matching field here, one field at a time, and
        /// returns this so calls can be chained. data must not be null.
        /// </summary>
        public NextHerosActionsStatData AddData(NextHerosActionsStatData data)
        {
            // The fold, call and raise fields are read from data separately, so a count in one
            // field is never carried into a neighbouring field.
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 42));
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 21));
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 0));
            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 42));
            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 21));
            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 0));
            // The offset-42 field of the bet/check counters is merged too, which keeps AddData
            // uniform across all four longs.
            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 42, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 42));
            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 21, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 21));
            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 0, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 0));
            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 42, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 42));
            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 21, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 21));
            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 0, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 0));
            return this;
        }

        /// <summary>
        /// Passes the raise case count and the raise opportunity count, both taken from offset 0,
        /// to StatValueHelper.
        /// </summary>
        public StatValue HeroRaisesValue => StatValueHelper.GetStatValue((int)FoldCallRaiseCasesHeros.GetBits(21, 0), (int)FoldCallRaiseOppsHeros.GetBits(21, 0));
        public StatValue HeroCallsValue => StatValueHelper.GetStatValue((int)FoldCallRaiseCasesHeros.GetBits(21, 21), (int)FoldCallRaiseOppsHeros.GetBits(21, 21));
        public StatValue HeroFoldsValue => StatValueHelper.GetStatValue((int)FoldCallRaiseCasesHeros.GetBits(21, 42), (int)FoldCallRaiseOppsHeros.GetBits(21, 42));

        /// <summary>
        /// Bets are read from offset 21 and checks from offset 0, matching the offsets Increment
        /// writes for them.
        /// </summary>
        public StatValue HeroBetsValue => StatValueHelper.GetStatValue((int)BetCheckCasesHeros.GetBits(21, 21), (int)BetCheckOppsHeros.GetBits(21, 21));
        public StatValue HeroChecksValue => StatValueHelper.GetStatValue((int)BetCheckCasesHeros.GetBits(21, 0), (int)BetCheckOppsHeros.GetBits(21, 0));

        /// <summary>
        /// Is true when any opportunity field in either opportunity counter is non-zero.
        /// </summary>
        public bool HasOpps => BetCheckOppsHeros != 0 || FoldCallRaiseOppsHeros != 0;

        /// <summary>
        /// Adding the current counts into a new zeroed instance gives a copy with equal fields and
        /// no shared state.
        /// </summary>
        public NextHerosActionsStatData Clone()
        {
            return new NextHerosActionsStatData().AddData(this);
        }
    }
}
