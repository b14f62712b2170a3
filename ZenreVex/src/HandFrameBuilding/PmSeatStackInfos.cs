using System.Collections.Generic;
using System.Linq;

namespace HandFrameBuilding
{
    /// <summary>
    /// The seats of a PokerMaster screen, looked up by seat number.
    /// </summary>
    public class PmSeatStackInfos
    {
        public List<PmSeatStackInfo> Items = new List<PmSeatStackInfo>();

        /// <summary>
        /// A seat the screen did not show reads as nothing read: no stack, no flags.
        /// </summary>
        public PmSeatStackInfo GetBySeatNumber(int seatNmb) => Items.FirstOrDefault(item => item.SeatNumber == seatNmb) ?? new PmSeatStackInfo { SeatNumber = seatNmb };
    }
}
