using System;
using System.Threading;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Checks the memory use every interval and, when the policy says the limit is reached, tells
    /// the caches to drop what they can reload and collects the freed memory.
    /// </summary>
    public class MemoryMonitor
    {
        public event Action<MemoryEventArgs> MemoryLimitReached = e => { };

        private readonly IMemoryLimitReachedPolicy policy;
        private readonly int intervalMs;
        private readonly SessionAdvanced log;
        private readonly MemoryProvider memoryProvider;
        private Timer timer;

        public MemoryMonitor(IMemoryLimitReachedPolicy policy, int intervalMs, SessionAdvanced log)
        {
            this.policy = policy;
            this.intervalMs = intervalMs;
            this.log = log;
            memoryProvider = new MemoryProvider(log);
        }

        public MemoryMonitor Start()
        {
            timer = new Timer(_ => Check(), null, intervalMs, intervalMs);
            return this;
        }

        private void Check()
        {
            try
            {
                float available = memoryProvider.GetAvailableMemoryMb();
                float used = memoryProvider.GetUsedMemoryMb();
                if (!policy.IsOutOfMemoryLimit(available, used))
                    return;

                log.LogWarning($"Memory limit reached: available {available} MB, used {used} MB");
                MemoryLimitReached(new MemoryEventArgs(available, used));
                GC.Collect();
            }
            catch (Exception ex)
            {
                log.LogException("in MemoryMonitor.Check", ex);
            }
        }
    }
}
