using System;

namespace h2ncoreNet
{
    /// <summary>
    /// Kinds of turn cards and boards, as flags.
    /// </summary>
    [Flags]
    public enum RelevantTurnType
    {
        AllFourCardsOfOneSuit = 1 << 0,
        TurnIsTheThirdCardOfSuit = 1 << 1,
        FourDifferentSuitOnBoard = 1 << 2,
        TurnIsAnOverCard = 1 << 3,
        AllFourCardsInRow = 1 << 4
    }
}
