using System;
using System.Linq;
using ByteReading;
using dalbeRel;
using HandModels;
using Placeholders;
using Screening;

namespace HandFrameBuilding
{
    /// <summary>
    /// A table as one memory dump showed it: its settings, the game number, the players at the
    /// seats, the street, the board and when it was read.
    /// </summary>
    public class FrameDumpExtra
    {
        public ScreenedTableInfo TablePacket;
        public GameNumberValidator GameNumber;
        public PlayerCollection OccupiedSeats = new PlayerCollection();
        public ValidatedValue<Streets?> Street;
        public ValidatedValue<string> Board;
        public DateTime Timestamp;

        /// <summary>
        /// The table settings read here replace the stored ones even when the stacks agree.
        /// </summary>
        public bool? ForceTableUpdate;



        /// <summary>
        /// The dump holds a player block for each of that many seats.
        /// </summary>
        public bool HasSeatCount(int seatCount) => seatCount > 0 && OccupiedSeats.GetCount() == seatCount;

        public bool IsSeatsVerified() => OccupiedSeats.AllValid();

        /// <summary>
        /// The stacks shown here are those of the other seats, turned by any number of seats.
        /// </summary>
        public bool IsStackSizesMatched(PlayerCollection other)
        {
            if (other == null)
            {
                return false;
            }
            int seatCount = TablePacket?.TableSize?.Current() ?? Math.Max(OccupiedSeats.GetCount(), other.GetCount());
            StackSizesSet own = OccupiedSeats.FindBySeat(seatCount);
            StackSizesSet theirs = other.FindBySeat(seatCount);
            return Enumerable.Range(0, seatCount).Any(callIndex => own.MatchWithCallIndex(theirs, callIndex));
        }
    }
}
