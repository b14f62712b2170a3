/*
 * Returns the client version string for a given process.
 */
using System.Diagnostics;

namespace ZenreVex.Integration.Services
{
    public interface IClientVersionProvider
    {
        string GetVersion(Process process);
    }
}
