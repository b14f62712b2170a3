using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The result of checking one filter against one player of one hand, as StatData.Update adds
    /// it: the case/opportunity counts, the action that matched and the actions around it, the
    /// money and the hand data the diagrams keep.
    /// </summary>
    public class FilterStatValue
    {
        public HitCaseOpp counts = new HitCaseOpp();

        /// <summary>
        /// The same counts, under the name the range research reads.
        /// </summary>
        public HitCaseOpp lxu => counts;

        public FilterStatHand hand;
        public InterimHandData interimHandData;
        public Filter checkSettings;

        public double amountWon;
        public double actionProfit;

        /// <summary>
        /// The action that matched the filter; null when none did.
        /// </summary>
        public ActionInHand action;
        public bool hasPreflop;

        public ActionTypes heroAction;
        public ActionTypes? heroLastAction;
        public ActionInHand heroNextAction;
        public ActionTypes? heroNextActionOrig;
        public ActionInHand villainNextAction;
        public ActionTypes? villainNextActionOrig;
        public List<ushort> heroActionPossibilities;

        public bool isVsHero;
        public byte heroId;

        public List<ushort> notGroupedBoardsGroupIds;
        public List<HandEntry> hands = new List<HandEntry>();
    }
}
