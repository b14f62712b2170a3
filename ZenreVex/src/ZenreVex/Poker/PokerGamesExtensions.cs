using dalbeRel;

namespace ZenreVex.Poker
{
    public static class PokerGamesExtensions
    {
        public static bool IsOmahaFamily(this PokerGames game) => game == PokerGames.Omaha || game == PokerGames.OmahaFive;

        public static bool IsShortDeckFamily(this PokerGames game) => game == PokerGames.ShortDeck || game == PokerGames.ShortDeckSbt;

        public static int PocketCardsCount(this PokerGames game) => game == PokerGames.OmahaFive ? 5 : game == PokerGames.Omaha ? 4 : 2;

        public static string GetDescription(this PokerGames game)
        {
            switch (game)
            {
                case PokerGames.Holdem: return Properties.Poker.Holdem;
                case PokerGames.Omaha: return Properties.Poker.Omaha;
                case PokerGames.OmahaFive: return Properties.Poker.OmahaFive;
                case PokerGames.ShortDeck: return Properties.Poker.ShortDeck;
                case PokerGames.ShortDeckSbt: return Properties.Poker.ShortDeck + " (" + Properties.Poker.StraightBeatsTrips + ")";
                default: return game.ToString();
            }
        }
    }
}
