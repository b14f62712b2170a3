using System;

namespace h2ncoreNet
{
    /// <summary>
    /// Kinds of flop boards, as flags; a flop carries every kind that fits it.
    /// </summary>
    [Flags]
    public enum RelevantFlopType
    {
        AllThreeCardsOfOneSuit = 1 << 0,
        ExactlyTwoCardsOfOneSuit = 1 << 1,
        AllThreeCardsOfDifferrentSuit = 1 << 2,
        ThreeOnBoard = 1 << 3,
        BoardPairedAboveThirdCard = 1 << 4,
        BoardPairedBelowThirdCard = 1 << 5,
        AllThreeCardsInARow = 1 << 6,
        AnyTwoCardsAreConnected = 1 << 7
    }
}
