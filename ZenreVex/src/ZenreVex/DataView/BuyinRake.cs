/*
 * Net buy-in, rake and currency for one report group; BuyInTotal is null when either amount is
 * null.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public struct BuyinRake : IHasCurrency
    {
        public double? BuyIn;
        public double? Rake;
        public Currencies Currency { readonly get; set; }

        public double? BuyInTotal => (BuyIn + Rake)?.Rounded(2);
    }
}
