namespace ActionFiltering
{
    /// <summary>
    /// The chips a player has put in during a live hand.
    /// </summary>
    public class HandPlayerBets
    {
        public double CurrentBetInHand;
        public double CurrentBetOnStreet;
    }
}
