using System.Linq;
using HandModels;

namespace HandFrameBuilding
{
    /// <summary>
    /// The seats of a table in seat order (slot 0 is seat 1); an empty seat is null.
    /// </summary>
    public class B
    {
        public a[] Seats;

        public B(a[] seats)
        {
            Seats = seats ?? new a[0];
        }

        public StackSizesSet ToStackSizesSet() => new StackSizesSet(Seats.Select(seat => seat?.iwh));
    }
}
