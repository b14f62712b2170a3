using System;

namespace h2ncoreNet
{
    /// <summary>
    /// What a player's hand is worth on one street, as flags: a hand carries every value that fits
    /// it (e.g. top pair with a flush draw). Names match the HandStrengths resources.
    /// </summary>
    [Flags]
    public enum RelevantHandValue
    {
        Air = 1 << 0,
        OverPair = 1 << 1,
        TopPairTopKicker = 1 << 2,
        TopPairSecondKicker = 1 << 3,
        TopPairThirdOrLessKicker = 1 << 4,
        MiddlePair = 1 << 5,
        LowPair = 1 << 6,
        PocketMiddlePair = 1 << 7,
        PocketLowPair = 1 << 8,
        Gutshot = 1 << 9,
        JackHighOrLower = 1 << 10,
        TwoPairs = 1 << 11,
        Set = 1 << 12,
        Trips = 1 << 13,
        Straight = 1 << 14,
        Flush = 1 << 15,
        BackdoorFlushDraw = 1 << 16,
        QueenHigh = 1 << 17,
        KingHigh = 1 << 18,
        AceHigh = 1 << 19,
        FlushDraw = 1 << 20,
        StraightDraw = 1 << 21,
        FullHouseOrQuads = 1 << 22,
        MiddlePairTopKicker = 1 << 23
    }
}
