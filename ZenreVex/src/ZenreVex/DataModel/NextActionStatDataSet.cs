/*
 * Counts fold, call, raise, bet and check decisions separately for the hero and for villains,
 * packing three 21-bit counters into each serialized long. The four FoldCallRaise words keep raise
 * at offset 0, call at 21 and fold at 42, and the BetCheck words keep check at 0 and bet at 21.
 * Increment adds one observation into the slot for an action type, AddData merges another set slot
 * by slot, and the StatValue properties read back matching case and opportunity slots. Clone
 * merges this set into an empty instance.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class NextActionStatDataSet : ICloneable<NextActionStatDataSet>
    {
        /*
         * Heros data
         */
        [ProtoMember(1)]
        public long FoldCallRaiseCasesHeros;
        /// <summary>
        /// Same slot layout as the hero case word: raise 0, call 21, fold 42.
        /// </summary>
        [ProtoMember(2)]
        public long FoldCallRaiseOppsHeros;
        /// <summary>
        /// Bet counts sit at offset 21 and check counts at offset 0; offset 42 is not written by
        /// Increment.
        /// </summary>
        [ProtoMember(3)]
        public long BetCheckCasesHeros;
        /// <summary>
        /// Same slot layout as the hero bet and check case word.
        /// </summary>
        [ProtoMember(4)]
        public long BetCheckOppsHeros;
        /*
         * Vills data
         */
        [ProtoMember(5)]
        public long FoldCallRaiseCasesVills;
        /// <summary>
        /// Villain opportunities use the same slot layout as the hero fields.
        /// </summary>
        [ProtoMember(6)]
        public long FoldCallRaiseOppsVills;
        [ProtoMember(7)]
        public long BetCheckCasesVills;
        [ProtoMember(8)]
        public long BetCheckOppsVills;

        /// <summary>
        /// Every slot of every word is read from the other set with GetBits and added back at the
        /// same offset, so counters merge per action instead of as raw longs; for example a call
        /// count of 3 here and 4 in the other set gives 7 at offset 21. The bet and check words
        /// also merge offset 42.
        /// </summary>
        public NextActionStatDataSet AddData(NextActionStatDataSet data)
        {
            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 42));
            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 21));
            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 0));
            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 42));
            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 21));
            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 0));
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 42, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 42));
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 21, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 21));
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 0, (int)BitHelper.GetBits(data.BetCheckCasesHeros, 21, 0));
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 42, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 42));
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 21, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 21));
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 0, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 0));
            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 42));
            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 21));
            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 0));
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 42));
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 21));
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 0));
            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 42, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 42));
            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 21, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 21));
            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 0, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 0));
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 42, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 42));
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 21, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 21));
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 0, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 0));
            return this;
        }

        /// <summary>
        /// The flag chooses the hero or villain words, and the action type chooses the slot; any
        /// type not listed in the switch, such as Undefined, changes nothing.
        /// </summary>
        public void Increment(bool isHerosStat, ActionTypes actionType, bool hitCase, bool hitOpp)
        {
            if (isHerosStat)
            {
                switch (actionType)
                {
                    case ActionTypes.Fold:
                        // Case and opportunity are applied independently, each adding 1 only when
                        // its flag is set.
                        FoldCallRaiseCasesHeros = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 42, 1) : FoldCallRaiseCasesHeros);
                        FoldCallRaiseOppsHeros = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 42, 1) : FoldCallRaiseOppsHeros);
                        break;
                    case ActionTypes.Call:
                        FoldCallRaiseCasesHeros = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 21, 1) : FoldCallRaiseCasesHeros);
                        FoldCallRaiseOppsHeros = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 21, 1) : FoldCallRaiseOppsHeros);
                        break;
                    case ActionTypes.Raise:
                        FoldCallRaiseCasesHeros = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 0, 1) : FoldCallRaiseCasesHeros);
                        FoldCallRaiseOppsHeros = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 0, 1) : FoldCallRaiseOppsHeros);
                        break;
                    case ActionTypes.Bet:
                        BetCheckCasesHeros = (hitCase ? BitHelper.Increment(BetCheckCasesHeros, 21, 21, 1) : BetCheckCasesHeros);
                        BetCheckOppsHeros = (hitOpp ? BitHelper.Increment(BetCheckOppsHeros, 21, 21, 1) : BetCheckOppsHeros);
                        break;
                    case ActionTypes.Check:
                        BetCheckCasesHeros = (hitCase ? BitHelper.Increment(BetCheckCasesHeros, 21, 0, 1) : BetCheckCasesHeros);
                        BetCheckOppsHeros = (hitOpp ? BitHelper.Increment(BetCheckOppsHeros, 21, 0, 1) : BetCheckOppsHeros);
                        break;
                }
            }
            else
            {
                switch (actionType)
                {
                    case ActionTypes.Fold:
                        FoldCallRaiseCasesVills = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesVills, 21, 42, 1) : FoldCallRaiseCasesVills);
                        FoldCallRaiseOppsVills = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsVills, 21, 42, 1) : FoldCallRaiseOppsVills);
                        break;
                    case ActionTypes.Call:
                        FoldCallRaiseCasesVills = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesVills, 21, 21, 1) : FoldCallRaiseCasesVills);
                        FoldCallRaiseOppsVills = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsVills, 21, 21, 1) : FoldCallRaiseOppsVills);
                        break;
                    case ActionTypes.Raise:
                        FoldCallRaiseCasesVills = (hitCase ? BitHelper.Increment(FoldCallRaiseCasesVills, 21, 0, 1) : FoldCallRaiseCasesVills);
                        FoldCallRaiseOppsVills = (hitOpp ? BitHelper.Increment(FoldCallRaiseOppsVills, 21, 0, 1) : FoldCallRaiseOppsVills);
                        break;
                    case ActionTypes.Bet:
                        BetCheckCasesVills = (hitCase ? BitHelper.Increment(BetCheckCasesVills, 21, 21, 1) : BetCheckCasesVills);
                        BetCheckOppsVills = (hitOpp ? BitHelper.Increment(BetCheckOppsVills, 21, 21, 1) : BetCheckOppsVills);
                        break;
                    case ActionTypes.Check:
                        BetCheckCasesVills = (hitCase ? BitHelper.Increment(BetCheckCasesVills, 21, 0, 1) : BetCheckCasesVills);
                        BetCheckOppsVills = (hitOpp ? BitHelper.Increment(BetCheckOppsVills, 21, 0, 1) : BetCheckOppsVills);
                        break;
                }
            }
        }

        /// <summary>
        /// Each Hero and Vill value property pairs the cases and opportunities from the same word
        /// pair and offset, so its rate covers a single action.
        /// </summary>
        public StatValue HeroRaisesValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesHeros, 21, 0), (int)BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 0));
            }
        }

        public StatValue HeroCallsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesHeros, 21, 21), (int)BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 21));
            }
        }

        public StatValue HeroFoldsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesHeros, 21, 42), (int)BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 42));
            }
        }

        public StatValue HeroBetsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(BetCheckCasesHeros, 21, 21), (int)BitHelper.GetBits(BetCheckOppsHeros, 21, 21));
            }
        }

        public StatValue HeroChecksValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(BetCheckCasesHeros, 21, 0), (int)BitHelper.GetBits(BetCheckOppsHeros, 21, 0));
            }
        }

        public StatValue VillRaisesValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesVills, 21, 0), (int)BitHelper.GetBits(FoldCallRaiseOppsVills, 21, 0));
            }
        }

        public StatValue VillCallsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesVills, 21, 21), (int)BitHelper.GetBits(FoldCallRaiseOppsVills, 21, 21));
            }
        }

        public StatValue VillFoldsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesVills, 21, 42), (int)BitHelper.GetBits(FoldCallRaiseOppsVills, 21, 42));
            }
        }

        public StatValue VillBetsValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(BetCheckCasesVills, 21, 21), (int)BitHelper.GetBits(BetCheckOppsVills, 21, 21));
            }
        }

        public StatValue VillChecksValue
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(BetCheckCasesVills, 21, 0), (int)BitHelper.GetBits(BetCheckOppsVills, 21, 0));
            }
        }

        /// <summary>
        /// Villain raise cases over the combined raise and check opportunities: with 2 raise cases,
        /// 5 raise opportunities and 3 check opportunities, the value is taken from 2 cases out of
        /// 8.
        /// </summary>
        public StatValue NextVillOnBBRaiseAgainstLimp
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(FoldCallRaiseCasesVills, 21, 0), NextVillOnBBAgainstLimpOpps);
            }
        }

        /// <summary>
        /// Uses the same combined denominator as the raise value, so both rates share one pool of
        /// spots.
        /// </summary>
        public StatValue NextVillOnBBCheckAgainstLimp
        {
            get
            {
                return StatValueHelper.GetStatValue((int)BitHelper.GetBits(BetCheckCasesVills, 21, 0), NextVillOnBBAgainstLimpOpps);
            }
        }

        public int NextVillOnBBAgainstLimpOpps
        {
            get
            {
                // Adds the villain raise slot and check slot opportunities; the call, fold and bet
                // slots are not included.
                return (int)BitHelper.GetBits(FoldCallRaiseOppsVills, 21, 0) + (int)BitHelper.GetBits(BetCheckOppsVills, 21, 0);
            }
        }

        public bool HasVillBetCheckOpps
        {
            get
            {
                // Only the villain check slot is tested, not the bet slot.
                return (int)BitHelper.GetBits(BetCheckOppsVills, 21, 0) > 0;
            }
        }

        public bool HasPlayerFoldCallRaiseOpps
        {
            get
            {
                // True when any of the three hero fold, call or raise slots holds an opportunity.
                return BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 0) > 0
                    || BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 21) > 0
                    || BitHelper.GetBits(FoldCallRaiseOppsHeros, 21, 42) > 0;
            }
        }

        public bool HasOppsOnHerosAction()
        {
            // Tests whole packed words, so an opportunity in any slot counts, including offset 42
            // of the bet and check word.
            return FoldCallRaiseOppsHeros != 0 || BetCheckOppsHeros != 0;
        }

        public bool HasOppsOnVillsAction()
        {
            return BetCheckOppsVills != 0 || FoldCallRaiseOppsVills != 0;
        }

        public NextActionStatDataSet Clone()
        {
            return new NextActionStatDataSet().AddData(this);
        }
    }
}
