using System.Collections.Generic;

namespace dalbeRel.Evaluation
{
    public class CalcEquityPlayerPars
    {
        public string Nickname { get; set; }
        public List<Card> Pockets { get; set; }
    }
}
