using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// How many hands a player was seen with in one preflop cell; the weighted count divides by
    /// the cell's combinations, so pairs, suited and offsuit cells compare fairly.
    /// </summary>
    public class PreflopCellHandsCountInfo
    {
        public PreflopCellHandsCountInfo(PreflopRangeCellHoldem cell, int handsCount)
        {
            Cell = cell;
            HandsCount = handsCount;
        }

        public PreflopRangeCellHoldem Cell { get; }

        public int HandsCount { get; }

        public double WeightedHandsCount => HandsCount / (double)Cell.Weight;
    }
}
