namespace HandFrameBuilding
{
    /// <summary>
    /// One seat of a seat snapshot: its number, the dealer flag and the stack (null when none was
    /// read).
    /// </summary>
    public class SnapshotSeat
    {
        public int SeatNumber;
        public bool IsDealer;
        public double? Stack;
    }
}
