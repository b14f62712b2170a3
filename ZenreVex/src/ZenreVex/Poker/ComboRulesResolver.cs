using dalbeRel;

namespace ZenreVex.Poker
{
    /// <summary>
    /// The short-deck rule a game is played with; Undefined for games that are not short deck.
    /// </summary>
    public static class ComboRulesResolver
    {
        public static ShortDeckComboRules Resolve(PokerGames game)
        {
            switch (game)
            {
                case PokerGames.ShortDeck: return ShortDeckComboRules.ShortDeck;
                case PokerGames.ShortDeckSbt: return ShortDeckComboRules.ShortDeckSBT;
                default: return ShortDeckComboRules.Undefined;
            }
        }
    }
}
