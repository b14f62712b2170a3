/*
 * Exposes an event raised when a live table action is received.
 */
using System;

namespace JalriVo
{
    public interface ITableActionFlowProvider
    {
        event EventHandler<LiveActionReceivedEventArgs> LiveActionReceived;
    }
}
