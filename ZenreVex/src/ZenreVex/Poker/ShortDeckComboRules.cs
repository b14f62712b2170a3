namespace ZenreVex.Poker
{
    /// <summary>
    /// Which of trips and a straight wins in short deck. Callers name each value two ways; every
    /// alias has the value of the rule it names.
    /// </summary>
    public enum ShortDeckComboRules
    {
        /// <summary>No rule required: any short-deck hand.</summary>
        Undefined = 0,
        Any = Undefined,

        /// <summary>Trips beat a straight (PokerGames.ShortDeck).</summary>
        ShortDeck = 1,
        TripsBeatsStraight = ShortDeck,

        /// <summary>A straight beats trips (PokerGames.ShortDeckSbt).</summary>
        ShortDeckSBT = 2,
        StraightBeatsTrips = ShortDeckSBT
    }
}
