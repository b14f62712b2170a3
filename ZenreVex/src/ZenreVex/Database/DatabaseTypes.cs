/*
 * Tracker database kinds as bit flags, so several can be combined in one value, for example 0x01 |
 * 0x04 gives 0x05.
 */
using System;

namespace ZenreVex.Database
{
    [Flags]
    public enum DatabaseTypes
    {
        HM1 = 0x01,
        HM2 = 0x02,
        PT4 = 0x04,
        H2N2 = 0x08,
        H2N3 = 0x10
    }
}
