using System.Diagnostics;
using System.IO;

namespace Common
{
    public static class ProcessHelper
    {
        /// <summary>The running processes with this name; a trailing ".exe" is ignored.</summary>
        public static Process[] FindProcesses(string processName)
        {
            var name = string.Equals(Path.GetExtension(processName), ".exe", System.StringComparison.OrdinalIgnoreCase)
                ? Path.GetFileNameWithoutExtension(processName)
                : processName;
            return Process.GetProcessesByName(name);
        }
    }
}
