namespace HandFrameBuilding
{
    /// <summary>
    /// What one screen of a PokerMaster table showed at its seats: stack, dealer button and empty
    /// seat, each as read.
    /// </summary>
    public class PmScreenFrame
    {
        public PmSeatStackInfos PlayerStackInfos = new PmSeatStackInfos();
    }
}
