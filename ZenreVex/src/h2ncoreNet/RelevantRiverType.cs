using System;

namespace h2ncoreNet
{
    /// <summary>
    /// Kinds of river cards and boards, as flags.
    /// </summary>
    [Flags]
    public enum RelevantRiverType
    {
        FiveFlushCardOnBoard = 1 << 0,
        FourFlushCardsOnBoard = 1 << 1,
        ThirdCardToFlush = 1 << 2,
        RiverIsOvercard = 1 << 3,
        StraightOnBoard = 1 << 4
    }
}
