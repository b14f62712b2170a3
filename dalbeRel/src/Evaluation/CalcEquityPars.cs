using System.Collections.Generic;

namespace dalbeRel.Evaluation
{
    /// <summary>
    /// Input of CalcEquityHelper.CalcEquity: the game, the known board (none to five cards), the
    /// players with their pocket cards, the cards out of the deck that no player here holds (a
    /// shown hand not in this pot) and how many boards to deal out.
    /// </summary>
    public class CalcEquityPars
    {
        public PokerGames PokerGame { get; set; }
        public List<Card> BoardCards { get; set; }
        public int Trials { get; set; }
        public List<CalcEquityPlayerPars> PlayerPars { get; set; }
        public List<Card> DeadCards { get; set; }
    }
}
