/*
 * Exposes events raised when a table's network connection is found and when it is closed.
 */
using System;

namespace JalriVo
{
    public interface ITableConnectionProvider
    {
        event EventHandler<TableConnectionFoundEventArgs> TableConnectionFound;

        event EventHandler<TableConnectionClosedEventArgs> TableConnectionClosed;
    }
}
