using System;

namespace Common
{
    public static class GCHelper
    {
        /// <summary>Runs a full collection (after pending finalizers) and logs the memory before and after.</summary>
        public static void CollectAndLog()
        {
            var before = GC.GetTotalMemory(false);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            var after = GC.GetTotalMemory(false);
            Logger.Main.LogMessage($"GC: managed memory {before / 1024 / 1024} MB -> {after / 1024 / 1024} MB");
        }
    }
}
