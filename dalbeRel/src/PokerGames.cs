namespace dalbeRel
{
    /// <summary>
    /// Poker games. Callers name the same game several ways (hold'em from a room message, a config
    /// editor or a game-type flag); every alias has the value of the game it names.
    /// The order of the aliases makes ToString return the first name of each group (see Streets).
    /// </summary>
    public enum PokerGames
    {
        NotDefined = 0,

        TexasHoldem = Holdem,
        Holdem = 1,
        NL = Holdem,
        NoLimitHoldemCash = Holdem,
        HOLDEM = Holdem,
        NLHE = Holdem,

        PLO = Omaha,
        Omaha = 2,
        OMAHAHILO = Omaha,

        OmahaFiveHoldemCash = OmahaFive,
        FiveCardOmaha = OmahaFive,
        OmahaFive = 3,
        PLO5 = OmahaFive,
        OMAHAHILO5 = OmahaFive,

        /// <summary>Short deck (6+): trips beat a straight, a flush beats a full house.</summary>
        ShortDeck = 4,
        Shortdeck = ShortDeck,
        SHORTDECK = ShortDeck,

        /// <summary>Short deck where a straight beats trips; a flush still beats a full house.</summary>
        ShortDeckSbt = 5,
        SHORTDECKSTRADDLE = ShortDeckSbt,
        ShortdeckSbt = ShortDeckSbt,
        ShortDeckSBT = ShortDeckSbt,

        MixedGame = 6,

        /// <summary>Fixed-limit hold'em.</summary>
        FL = 7
    }
}
