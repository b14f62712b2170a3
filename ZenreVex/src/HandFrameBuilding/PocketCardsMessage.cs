namespace HandFrameBuilding
{
    /// <summary>
    /// Pocket cards screened at a seat for a game number.
    /// </summary>
    public class PocketCardsMessage
    {
        public string StringPockets;

        public int SeatNumber;

        public long GameNumber;

        public string Cards => StringPockets;
    }
}
