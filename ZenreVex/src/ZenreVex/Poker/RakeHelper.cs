/*
 * Estimates the rake added when a pot grows, at a flat 4.5% capped at 3 in total, rounded to cents
 * with banker's rounding.
 */
using System;

namespace ZenreVex.Poker
{
    public static class RakeHelper
    {
        private static double rakePercent = 0.045;
        private static double maxRake = 3;

        public static double GetRakeApprox(double curPot, double potDelta)
        {
            // The rake already taken is based on the pot before this increase, which is curPot -
            // potDelta.
            var curRake = (curPot - potDelta) * rakePercent;
            if (curRake >= maxRake)
                return 0;

            var rakeDelta = potDelta * rakePercent;
            // Only the part left below the cap is charged. For example, curPot 70 and potDelta 10
            // give 2.70 already taken plus 0.45 new, which is 3.15, so 0.30 is returned. curPot 60
            // gives 2.25 + 0.45, which stays under the cap, so 0.45 is returned.
            if (curRake + rakeDelta >= maxRake)
                return Math.Round(maxRake - curRake, 2, MidpointRounding.ToEven);

            return Math.Round(rakeDelta, 2, MidpointRounding.ToEven);
        }

        public static double GetRakeApprox(double pot)
        {
            // Treats the whole pot as new, so the result is 4.5% of it, capped at 3.
            return GetRakeApprox(pot, pot);
        }
    }
}
