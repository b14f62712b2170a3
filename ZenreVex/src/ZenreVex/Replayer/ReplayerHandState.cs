using Common;
using ZenreVex.ParseAndProcess;
using dalbeRel;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Holds the state of a hand snapshot at a particular action
    /// </summary>
    public class ReplayerHandState
    {
        /// <summary>
        /// Zero-based index of the hand state, determined by actions made up to this state since the start of hand
        /// </summary>
        public int StateIndex { get; set; }

        /// <summary>
        /// Seats with stacks and actions
        /// </summary>
        public List<ReplayerSeatState> Seats = new List<ReplayerSeatState>();

        /// <summary>
        /// Visible board cards at a particular hand state
        /// </summary>
        public List<Card> BoardCards { get; set; }

        /// <summary>
        /// Total pot amount (in hand's currency)
        /// </summary>
        public double Pot { get; set; }

        /// <summary>
        /// The Pot in BBs
        /// </summary>
        public double PotInBB { get; set; }

        /// <summary>
        /// The initial pot, not set if IsFirstState is false
        /// </summary>
        public double InitialPot { get; set; }

        /// <summary>
        /// The initial pot in BBs, not set if IsFirstState is false
        /// </summary>
        public double InitialPotInBB { get; set; }

        /// <summary>
        /// Pot Odds for BoardDealing and showdown actions
        /// </summary>
        public PotOdds PotOdds { get; set; }

        /// <summary>
        /// Whether the current hand state is the final one, just before hand's end
        /// </summary>
        public bool IsFinalState { get; set; }

        /// <summary>
        /// Whether the current hand state is board dealing - that must be the final in a street
        /// </summary>
        public bool IsBoardDealingState { get; set; }

        /// <summary>
        /// Current street
        /// </summary>
        public dalbeRel.Streets Street { get; set; }

        /// <summary>
        /// Indicates whether this is the initial HandState of hand
        /// </summary>
        public bool IsFirstState { get; set; }

        /// <summary>
        /// Last action made in the hand up to this state
        /// </summary>
        public ActionInHand LastActionInHand { get; set; }

        /// <summary>
        /// Represents the data for different run it twice boards
        /// </summary>
        public ReplayerRunItTwiceBoardState RunItTwiceBoardState { get; set; }

        /// <summary>
        /// Indicates hand is running it twice
        /// </summary>
        public bool IsRunningTwice => RunItTwiceBoardState != null;

        /// <summary>
        /// Retrieves a player's seat by nickname
        /// </summary>
        public ReplayerSeatState GetSeatState(string nickname)
        {
            // Returns null when no seat has that nickname. If several seats match, the first one
            // wins.
            return Seats.FirstOrDefault(seat => seat.Nickname == nickname);
        }

        /// <summary>
        /// Board dealing states show their board cards, and all other states show their last
        /// action. This requires LastActionInHand, or BoardCards for dealing states, to be set.
        /// </summary>
        public override string ToString()
        {
            if (!IsBoardDealingState)
            {
                return LastActionInHand.ToString();
            }
            else
            {
                return BoardCards.AggregateToStr(bc => bc.Abbreviation, " ");
            }
        }
    }
}
