using System.Linq;
using HandModels;

namespace HandFrameBuilding
{
    /// <summary>
    /// The seats of a table in seat order (slot 0 is seat 1); an empty seat is null.
    /// </summary>
    public class SeatsSnapshot
    {
        public SnapshotSeat[] Seats;

        public SeatsSnapshot(SnapshotSeat[] seats)
        {
            Seats = seats ?? new SnapshotSeat[0];
        }

        public StackSizesSet ToStackSizesSet() => new StackSizesSet(Seats.Select(seat => seat?.Stack));
    }
}
