using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The bet sizing options, stored at Config\BetSizing.cg. A filter carries its own copy; when
    /// the filter's list is empty, the options configured here for its last action apply.
    /// </summary>
    [ProtoContract]
    public class ConfigBetSizing : SingleFileObject<ConfigBetSizing>
    {
        private static ConfigBetSizing instance;

        public static ConfigBetSizing I => instance ?? (instance = new ConfigBetSizing { BetSizingOptions = Defaults() }.Load());

        [ProtoMember(1)]
        public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();

        public ConfigBetSizing() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\BetSizing.cg") { }

        public IEnumerable<BetSizingOption> GetOptions(ActionTypes actionType, HandStage handStage)
        {
            return BetSizingOptions.Where(o => o.ActionType == actionType && o.HandStage == handStage);
        }

        /// <summary>
        /// Preflop raises in big blinds, postflop bets and raises as a fraction of the pot.
        /// </summary>
        private static List<BetSizingOption> Defaults()
        {
            var options = new List<BetSizingOption>();

            void Add(ActionTypes actionType, HandStage handStage, Range amount, bool inBB)
            {
                options.Add(new BetSizingOption
                {
                    IdShort = options.Count + 1,
                    Description = $"{actionType} {amount.Left}" + (double.IsPositiveInfinity(amount.Right) ? "+" : $"-{amount.Right}")
                                  + (inBB ? " BB" : " pot"),
                    ActionType = actionType,
                    HandStage = handStage,
                    AmountRange = amount,
                    InBB = inBB,
                    ToPot = !inBB
                });
            }

            Add(ActionTypes.Raise, HandStage.Preflop, new Range(0, 2.5), true);
            Add(ActionTypes.Raise, HandStage.Preflop, new Range(2.5, 3.5), true);
            Add(ActionTypes.Raise, HandStage.Preflop, new Range(3.5), true);

            foreach (var actionType in new[] { ActionTypes.Bet, ActionTypes.Raise })
            {
                Add(actionType, HandStage.Postflop, new Range(0, 0.4), false);
                Add(actionType, HandStage.Postflop, new Range(0.4, 0.7), false);
                Add(actionType, HandStage.Postflop, new Range(0.7, 1.1), false);
                Add(actionType, HandStage.Postflop, new Range(1.1), false);
            }

            return options;
        }
    }
}
