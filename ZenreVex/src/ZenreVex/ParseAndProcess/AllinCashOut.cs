namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Cash-out a player took while all-in: the amount paid out and the fee the room kept.
    /// </summary>
    public class AllinCashOut
    {
        public readonly double CashOutAmount;

        public readonly double CashOutFee;

        public AllinCashOut(double cashOutAmount, double cashOutFee)
        {
            CashOutAmount = cashOutAmount;
            CashOutFee = cashOutFee;
        }
    }
}
