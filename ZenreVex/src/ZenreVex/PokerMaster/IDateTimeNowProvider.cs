/*
 * Declares a single read-only DateTimeNow property for implementations to supply.
 */
using System;

namespace ZenreVex.PokerMaster
{
    public interface IDateTimeNowProvider
    {
        DateTime DateTimeNow { get; }
    }
}
