using System.Collections.Generic;

namespace dalbeRel.Evaluation
{
    /// <summary>
    /// Input of CalcEquityHelper.CalcEquity: the game, the known board (none to five cards), the
    /// players with their pocket cards and how many boards to deal out.
    /// </summary>
    public class CalcEquityPars
    {
        public PokerGames PokerGame { get; set; }
        public List<Card> BoardCards { get; set; }
        public int Trials { get; set; }
        public List<CalcEquityPlayerPars> PlayerPars { get; set; }
    }
}
