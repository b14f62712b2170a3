using System;
using System.Diagnostics;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// The machine's free physical memory and this process's memory use, in megabytes.
    /// </summary>
    public class MemoryProvider
    {
        private readonly SessionAdvanced log;
        private PerformanceCounter availableMemoryCounter;

        public MemoryProvider(SessionAdvanced log)
        {
            this.log = log;
            try
            {
                availableMemoryCounter = new PerformanceCounter("Memory", "Available MBytes");
            }
            catch (Exception ex)
            {
                log.LogException("Can't create the available memory counter", ex);
            }
        }

        /// <summary>
        /// 0 when the counter can't be read.
        /// </summary>
        public float GetAvailableMemoryMb()
        {
            try
            {
                return availableMemoryCounter?.NextValue() ?? 0;
            }
            catch (Exception ex)
            {
                log.LogException("Can't read the available memory counter", ex);
                availableMemoryCounter = null;
                return 0;
            }
        }

        public float GetUsedMemoryMb()
        {
            using (var process = Process.GetCurrentProcess())
                return process.PrivateMemorySize64 / (1024f * 1024f);
        }
    }
}
