using System;
using System.Diagnostics;
using System.IO;
using Common;

namespace ActionFiltering
{
    /// <summary>
    /// Starts and stops the integration modules, the executables in external\x64 (or x86) beside
    /// the program.
    /// </summary>
    public static class IntegratedProcessesHelper
    {
        public static string GetModulePath(string processName)
        {
            return Path.Combine(Environment.CurrentDirectory, "external", Environment.Is64BitOperatingSystem ? "x64" : "x86", processName.RemoveExeEnding() + ".exe");
        }

        /// <summary>
        /// Ends any running copy of the module and starts it anew; the window is shown only when
        /// asked for.
        /// </summary>
        public static Process Restart(string processName, bool showWindow)
        {
            Stop(processName);
            string path = GetModulePath(processName);
            return Process.Start(new ProcessStartInfo(path)
            {
                WorkingDirectory = Path.GetDirectoryName(path),
                UseShellExecute = false,
                CreateNoWindow = !showWindow,
            });
        }

        public static void Stop(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName.RemoveExeEnding()))
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                    // It ended meanwhile.
                }
                finally
                {
                    process.Dispose();
                }
            }
        }
    }
}
