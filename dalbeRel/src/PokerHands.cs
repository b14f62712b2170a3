namespace dalbeRel
{
    /// <summary>
    /// The kind of a five-card poker hand, from weakest to strongest in hold'em. Short deck ranks
    /// some of them in another order (see HandEvaluationHelper).
    /// </summary>
    public enum PokerHands
    {
        HighCard = 0,
        Pair = 1,
        TwoPairs = 2,
        ThreeOfAKind = 3,
        Straight = 4,
        Flush = 5,
        FullHouse = 6,
        FourOfAKind = 7,
        StraightFlush = 8
    }
}
