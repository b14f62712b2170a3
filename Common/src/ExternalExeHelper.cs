using System;
using System.Diagnostics;
using Gurock.SmartInspect;

namespace Common
{
    public static class ExternalExeHelper
    {
        /// <summary>Starts the program with the arguments; a failure goes to the caller.</summary>
        public static Process StartProcess(string fileName, string arguments, string workingDirectory)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty);
            if (!string.IsNullOrEmpty(workingDirectory))
                startInfo.WorkingDirectory = workingDirectory;
            return Process.Start(startInfo);
        }

        /// <summary>
        /// Like StartProcess, but a failure is written to the log (when one is given) and rethrown.
        /// </summary>
        public static Process StartProcessOrLog(string fileName, string arguments, Session log)
        {
            try
            {
                return StartProcess(fileName, arguments, null);
            }
            catch (Exception ex)
            {
                log?.LogException($"Can't start {fileName} {arguments}", ex);
                throw;
            }
        }
    }
}
