using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of one filter group of a postflop diagram, with the profit of the hero's action
    /// in them.
    /// </summary>
    public class PostflopDiagramCellDataProxy
    {
        public int FilterGroupId;
        public FilterGroup FilterGroup;
        public List<int> ListHitedHandsIds = new List<int>();
        public int HitedHandsCount;
        public List<float> ActionProfitsInHands = new List<float>();
        public float ActionProfit;

        /// <summary>
        /// The action profit per hand of the cell; 0 for a cell without hands.
        /// </summary>
        public double ActionProfitAverage => HitedHandsCount == 0 ? 0 : ActionProfit / HitedHandsCount;
    }
}
