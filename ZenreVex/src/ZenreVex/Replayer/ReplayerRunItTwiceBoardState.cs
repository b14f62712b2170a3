using dalbeRel;
using System.Collections.Generic;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Holds the state of a run it twice board.
    /// </summary>
    public class ReplayerRunItTwiceBoardState
    {
        /// <summary>
        /// The cards dealt in the first run
        /// </summary>
        public List<Card> FirstRunCards { get; set; }

        /// <summary>
        /// The cards dealt in the second run
        /// </summary>
        public List<Card> SecondRunCards { get; set; }
    }
}
