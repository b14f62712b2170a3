using System.Collections.Generic;

namespace ActionFiltering
{
    /// <summary>
    /// The seats that won the hand, each once, in the order found.
    /// </summary>
    public class WinnerSeats
    {
        public List<int> Seats = new List<int>();

        public void Add(int seatNmb)
        {
            if (!Seats.Contains(seatNmb))
                Seats.Add(seatNmb);
        }

        public void AddRange(IEnumerable<int> seatNmbs)
        {
            foreach (int seatNmb in seatNmbs)
                Add(seatNmb);
        }
    }
}
