/*
 * Same win/loss split by the sign of AmountWon, but bigness here rests only on the absolute
 * WinRate, with a lower bar for straddled hands.
 */
using System;
using Placeholders;

namespace ZenreVex.DataView
{
    public class BitPotPolicyByPotSize : IBigPotPolicy
    {
        public bool IsBigWin(HandRecord reportHandData)
        {
            return reportHandData.AmountWon > 0 && IsBigPot(reportHandData);
        }

        public bool IsBigLoss(HandRecord reportHandData)
        {
            return reportHandData.AmountWon < 0 && IsBigPot(reportHandData);
        }

        private bool IsBigPot(HandRecord data)
        {
            double num = Math.Abs(data.WinRate);
            // A WinRate of -8 counts as big when straddled (over 5) but not otherwise (needs over
            // 20).
            if (data.IsStraddled)
                return (num > 5.0);
            return (num > 20.0);
        }
    }
}
