/*
 * Decides whether a given process belongs to a room client.
 */
using System.Diagnostics;

namespace ZenreVex.Integration
{
    public interface ICheckRoomProcess
    {
        bool IsRoomProcess(Process process);
    }
}
