/*
 * Plain mutable holder pairing a PlayerState with bet, stack and uncalled-bet amounts, with no
 * behavior.
 */
using ZenreVex.Parsing;

namespace ZenreVex.ParseAndProcess
{
    public class CurrentActionData
    {
        public double BetAmount;
        public double InitialStacksizeOnStreet;
        public PlayerState Player;
        public double Stacksize;
        public double UncalledBet;
    }
}
