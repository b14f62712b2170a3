/*
 * Gets the last hands for a table window handle, and checks whether it has any.
 */
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public interface IHandsOnTableProvider
    {
        List<HandModels.HandRecord> GetLastHandsOnTable(nint tableHwnd);
        bool HasHandsOnTable(nint tableHwnd);
    }
}
