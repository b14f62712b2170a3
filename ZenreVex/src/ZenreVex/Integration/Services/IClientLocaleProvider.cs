/*
 * Returns the client locale string for a given process.
 */
using App.Choices;
using System.Diagnostics;

namespace ZenreVex.Integration.Services
{
    [ByteOrder(1)]
    public interface IClientLocaleProvider
    {
        string GetClientLocale(Process process);
    }
}
