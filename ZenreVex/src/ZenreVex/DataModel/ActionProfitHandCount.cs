namespace ZenreVex.DataModel
{
    /// <summary>
    /// The summed action profit of a number of hands.
    /// </summary>
    public class ActionProfitHandCount
    {
        public double ActionProfit;
        public int HandsCount;

        public double ActionProfitAverage => HandsCount == 0 ? 0 : ActionProfit / HandsCount;

        public ActionProfitHandCount Increment(double actionProfit)
        {
            ActionProfit += actionProfit;
            HandsCount++;
            return this;
        }
    }
}
