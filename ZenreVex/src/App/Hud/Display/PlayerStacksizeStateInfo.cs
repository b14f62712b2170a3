namespace App.Hud.Display
{
    /// <summary>
    /// A seat of a stack size snapshot with the result the live hand has worked out for it.
    /// </summary>
    public class PlayerStacksizeStateInfo
    {
        public int SeatNmb;
        public bool IsWinner;
        public bool IsWonInCurrentHand;
        public double? AmountWon;
    }
}
