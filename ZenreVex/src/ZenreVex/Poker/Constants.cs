namespace ZenreVex.Poker
{
    public static class Constants
    {
        /// <summary>
        /// Cells of the 13x13 hold'em preflop grid.
        /// </summary>
        public const int CellsInHoldemPreflopRange = 169;
    }
}
