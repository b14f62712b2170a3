using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// What the statistics need of the checked player in a hand: his hero id, his hole cards and
    /// how the hand ended for him.
    /// </summary>
    public class InterimHandData
    {
        public byte HeroId;
        public IPocketCards PocketCards;
        public bool Won;
        public bool MuckingWin;
        public bool Showdown;

        public bool HasHoleCards => PocketCards != null;

        public PocketCardsHoldem GetPocketCardsHoldem() => PocketCards as PocketCardsHoldem;
    }
}
