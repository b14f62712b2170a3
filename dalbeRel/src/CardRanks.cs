namespace dalbeRel
{
    /// <summary>
    /// Card ranks from deuce to ace. Card casts them to and from int (FromCardIndex gives index % 13)
    /// and shifts by the value for RankMask, so the values run 0 to 12 without gaps.
    /// </summary>
    public enum CardRanks
    {
        Two = 0,
        Three = 1,
        Four = 2,
        Five = 3,
        Six = 4,
        Seven = 5,
        Eight = 6,
        Nine = 7,
        Ten = 8,
        Jack = 9,
        Queen = 10,
        King = 11,
        Ace = 12
    }
}
