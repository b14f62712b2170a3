using System;
using System.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// Writes the memory use to the main log once a minute.
    /// </summary>
    public class MemoryLogger
    {
        private const int IntervalMs = 60000;

        private readonly MemoryProvider memoryProvider = new MemoryProvider(LogSessions.Main);
        private Timer timer;

        public MemoryLogger Start()
        {
            timer = new Timer(_ => Log(), null, 0, IntervalMs);
            return this;
        }

        private void Log()
        {
            try
            {
                LogSessions.Main.LogMessage(
                    $"Memory: used {memoryProvider.GetUsedMemoryMb():0} MB, available {memoryProvider.GetAvailableMemoryMb():0} MB, managed {GC.GetTotalMemory(false) / (1024 * 1024)} MB");
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in MemoryLogger.Log", ex);
            }
        }
    }
}
