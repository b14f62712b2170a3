/*
 * Marks a tournament hand as a big win or big loss: the sign of AmountWon picks which, and a
 * pot-size test must also pass.
 */
using System;
using Placeholders;

namespace ZenreVex.DataView
{
    public class BigPotPolicyTournaments : IBigPotPolicy
    {
        public bool IsBigWin(HandRecord reportHandData)
        {
            return (reportHandData.AmountWon > 0) && IsBigPot(reportHandData);
        }

        public bool IsBigLoss(HandRecord reportHandData)
        {
            return (reportHandData.AmountWon < 0) && IsBigPot(reportHandData);
        }

        private bool IsBigPot(HandRecord data)
        {
            double num = Math.Abs(data.WinRate);
            // Share of the pot won or lost, e.g. winning 40 from a 100 pot gives 0.4, past 0.3, so
            // big.
            double num2 = ((double) data.AmountWon / (double) data.Pot);
            return ((num > 20.0) || (num2 > 0.3) || (num2 < -0.3));
        }
    }
}
