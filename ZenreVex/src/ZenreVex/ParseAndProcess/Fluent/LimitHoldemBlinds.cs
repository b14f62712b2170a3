/*
 * Builds limit hold'em blind amounts from the small and big bet: the small bet becomes the big
 * blind, and the small blind comes from a fixed table or from half the small bet.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess.Fluent
{
    public class LimitHoldemBlindsHelper
    {
        public static LimitHoldemBlinds GetBlinds(double bigBet, double smallBet)
        {
            var res = new LimitHoldemBlinds
            {
                BigBetAmount = bigBet,
                BbAmount = smallBet
            };

            // Example: smallBet 3 gives SbAmount 1, while a value outside the table, such as 4,
            // gives RoundDeviation applied to 2.
            if (smallBet.IsAlmostEqual(0.05)) res.SbAmount = 0.02;
            else if (smallBet.IsAlmostEqual(0.25)) res.SbAmount = 0.1;
            else if (smallBet.IsAlmostEqual(3)) res.SbAmount = 1;
            else if (smallBet.IsAlmostEqual(5)) res.SbAmount = 2;
            else if (smallBet.IsAlmostEqual(25)) res.SbAmount = 10;
            else res.SbAmount = (smallBet / 2).RoundDeviation();
            return res;
        }
    }

    public class LimitHoldemBlinds
    {
        public double SbAmount;
        public double BbAmount;
        public double BigBetAmount;
    }
}
