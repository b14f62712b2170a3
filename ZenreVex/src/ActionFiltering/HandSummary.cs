namespace ActionFiltering
{
    /// <summary>
    /// The seats of a hand as they stand at its end.
    /// </summary>
    public class HandSummary
    {
        public HandSummary(HandPlayerList seats)
        {
            Seats = seats;
        }

        public HandPlayerList Seats { get; }
    }
}
