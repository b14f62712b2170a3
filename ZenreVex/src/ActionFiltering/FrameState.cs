using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace ActionFiltering
{
    /// <summary>
    /// The table as one frame shows it: street, board and the seated players.
    /// </summary>
    public class FrameState
    {
        public class SeatingState
        {
            public List<PlayerFrame> Players = new List<PlayerFrame>();
        }

        public Streets Street = Streets.Preflop;
        public Board Board;
        public SeatingState Seating = new SeatingState();

        public Streets hpl { get => Street; set => Street = value; }
        public Board BoardCards => Board;

        /// <summary>
        /// A copy whose player frames can change without touching this frame's.
        /// </summary>
        public FrameState Copy()
        {
            return new FrameState
            {
                Street = Street,
                Board = Board,
                Seating = new SeatingState { Players = Seating.Players.Select(p => (PlayerFrame)p.Clone()).ToList() },
            };
        }
    }
}
