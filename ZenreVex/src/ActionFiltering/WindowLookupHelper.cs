using Common;
using Common.WinApiHelper;
using ZenreVex.Integration;
using System;
using System.Diagnostics;
using System.Linq;

namespace ActionFiltering
{
    /// <summary>
    /// Android find window helper
    /// </summary>
    public static class WindowLookupHelper
    {
        /// <summary>
        /// Process names whose windows are searched
        /// </summary>
        public static string[] TargetProcessNames = new[] { "dnplayer.exe" };

        /// <summary>
        /// Process names of android emulators
        /// </summary>
        public static string[] EmulatorProcessNames = new[] { "noxvmhandle.exe", "ldboxheadless.exe" };

        /// <summary>
        /// Find a window of the process whose title is a number
        /// </summary>
        /// <param name="processId"></param>
        /// <returns></returns>
        public static long? FindNumericTitle(int processId)
        {
            // Any stops at the first title that parses, so value holds that title's number. Titles
            // are trimmed, e.g. " 12345 " gives 12345. Returns null when no window title parses.
            long value = 0;
            if (SafeNativeMethods.GetWindowsByProcess(processId)
                .Select(SafeNativeMethods.GetWindowTitle)
                .Any(title => long.TryParse(title.Trim(), out value)))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Find windows in another process
        /// </summary>
        /// <param name="findWindowsTitleCallBack"></param>
        /// <returns></returns>
        public static IntPtr FindWindowMatching(Func<string, bool> findWindowsTitleCallBack)
        {
            // Returns the first matching window across all target processes, or IntPtr.Zero when
            // none match.
            foreach (string processName in TargetProcessNames)
            {
                var processlist = ProcessHelper.FindProcesses(processName);
                foreach (Process process in processlist)
                {
                    var windows = SafeNativeMethods.GetWindowsByProcess(process.Id);

                    foreach (var window in windows)
                    {
                        // The callback receives the trimmed title.
                        string title = SafeNativeMethods.GetWindowTitle(window).Trim();
                        if (findWindowsTitleCallBack(title))
                        {
                            return window;
                        }
                    }
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Get process name of android emulator
        /// </summary>
        /// <param name="androidEmulator"></param>
        /// <returns></returns>
        public static string GetExecutableName(this AndroidEmulators androidEmulator)
        {
            // Mirrors ParseEmulator, so the two name mappings must stay in step. Returns null for
            // other emulators.
            if (androidEmulator == AndroidEmulators.Nox)
            {
                return "noxvmhandle.exe";
            }

            if (androidEmulator == AndroidEmulators.Momo)
            {
                return "ldboxheadless.exe";
            }

            return null;
        }

        /// <summary>
        /// Get android emulator by process name
        /// </summary>
        /// <param name="androidEmulatorProcessName"></param>
        /// <returns></returns>
        public static AndroidEmulators? ParseEmulator(string androidEmulatorProcessName)
        {
            // Case-insensitive and needs the ".exe" suffix. A null name throws.
            androidEmulatorProcessName = androidEmulatorProcessName.ToLower();

            if (androidEmulatorProcessName == "noxvmhandle.exe")
            {
                return AndroidEmulators.Nox;
            }

            if (androidEmulatorProcessName == "ldboxheadless.exe")
            {
                return AndroidEmulators.Momo;
            }

            return null;
        }
    }
}
