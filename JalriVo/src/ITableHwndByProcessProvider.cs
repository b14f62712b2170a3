/*
 * Finds a table's window handle from a process id; the factory returns a provider for a process,
 * and CanProvide reports whether a provider handles a given process.
 */
using System;

namespace JalriVo
{
    public interface ITableHwndByProcessProvider
    {
        bool CanProvide(int processId);

        IntPtr GetTableHwnd(int packetsProcessId);
    }

    public interface ITableHwndByProcessProviderFactory
    {
        ITableHwndByProcessProvider GetProvider(int processId);
    }
}
