using System.Collections.Generic;
using System.Linq;
using dalbeRel;

namespace HandModels
{
    /// <summary>
    /// The two boards of a hand run twice: the cards both runs share (BaseBoard, none when the
    /// hand was run twice from preflop), each full board and the cards dealt in each run.
    /// </summary>
    public class RunItTwiceBoard
    {
        public RunItTwiceBoard(Streets runItTwiceStreet, Board finalBoard1, Board finalBoard2)
        {
            // The last street both runs share: its board (3 or 4 cards) is common; before the
            // flop nothing is.
            RunItTwiceStreet = runItTwiceStreet < Streets.Flop ? Streets.Preflop : runItTwiceStreet;
            FinalBoard1 = finalBoard1;
            FinalBoard2 = finalBoard2;
            BaseBoard = finalBoard1?.GetBoardOnStreet(RunItTwiceStreet);
            var baseCount = BaseBoard?.Cards.Count ?? 0;
            RunnedCards1 = finalBoard1?.Cards.Skip(baseCount).ToList() ?? new List<Card>();
            RunnedCards2 = finalBoard2?.Cards.Skip(baseCount).ToList() ?? new List<Card>();
        }

        public Streets RunItTwiceStreet { get; }

        public Board BaseBoard { get; }

        public Board FinalBoard1 { get; }

        public Board FinalBoard2 { get; }

        public List<Card> RunnedCards1 { get; }

        public List<Card> RunnedCards2 { get; }
    }
}
