namespace ZenreVex.DataView
{
    /// <summary>
    /// One drawn point of a win graph: X and the line values are fractions of the graph area,
    /// as WinGraphHelper scales them.
    /// </summary>
    public struct WinGraphPoint
    {
        public double X;
        public double AmountWon;
        public double AmountWonAtSd;
        public double AmountWonWithoutSd;
        public double AllinEv;

        public WinGraphPoint Scale(double x, double y)
        {
            return new WinGraphPoint
            {
                X = X * x,
                AmountWon = AmountWon * y,
                AmountWonAtSd = AmountWonAtSd * y,
                AmountWonWithoutSd = AmountWonWithoutSd * y,
                AllinEv = AllinEv * y
            };
        }
    }
}
