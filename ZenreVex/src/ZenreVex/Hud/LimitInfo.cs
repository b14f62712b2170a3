using System;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The stakes of a played table for telemetry (HudTelemetry "Max limit"): the big blind of a
    /// cash table, the buy-in of a tournament. Higher stakes compare greater: cash tables by big
    /// blind, then tournaments by buy-in.
    /// </summary>
    public class LimitInfo : IComparable<LimitInfo>
    {
        public bool IsTourney;
        public bool IsLimitCash;
        public bool IsNoLimitCash;
        public int BuyInInCents;
        public int BbInCents;

        public int CompareTo(LimitInfo other)
        {
            if (other == null)
                return 1;
            int byBigBlind = BbInCents.CompareTo(other.BbInCents);
            return byBigBlind != 0 ? byBigBlind : BuyInInCents.CompareTo(other.BuyInInCents);
        }

        public override string ToString()
        {
            if (IsTourney)
                return $"Tourney {BuyInInCents / 100.0:0.##}";
            return $"{(IsLimitCash ? "FL" : IsNoLimitCash ? "NL" : "PL")} {BbInCents / 100.0:0.##}";
        }
    }
}
