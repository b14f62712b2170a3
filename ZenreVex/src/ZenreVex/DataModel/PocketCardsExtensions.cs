using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    public static class PocketCardsExtensions
    {
        public static bool IsHoldem(this IPocketCards cards) => cards is PocketCardsHoldem;
    }
}
