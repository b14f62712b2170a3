using ByteReading;
using Placeholders;

namespace HandFrameBuilding
{
    /// <summary>
    /// One seat of a PokerMaster screen; a null value was not read.
    /// </summary>
    public class PmSeatStackInfo
    {
        public int SeatNumber;
        public ValidatedValue<double> Stacksize;
        public FlagValidator IsDealer;
        public FlagValidator IsEmptySeat;
    }
}
