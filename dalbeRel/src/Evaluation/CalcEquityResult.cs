using System.Collections.Generic;

namespace dalbeRel.Evaluation
{
    /// <summary>
    /// The players' equities, in the order of CalcEquityPars.PlayerPars.
    /// </summary>
    public class CalcEquityResult
    {
        public List<CalcEquityPlayerResult> PlayersResults { get; set; }
        public int ResultsCount { get { return PlayersResults.Count; } }
    }
}
