using Common;
using ZenreVex.Common;

namespace CalsaLia
{
    /// <summary>
    /// Writes full garbage collections to the main log.
    /// </summary>
    public class GCLogger : IGCNotifierObserver
    {
        public void OnFullGCApproach()
        {
            LogSessions.Main.LogMessage("Full GC is approaching");
        }

        public void OnFullGCCompleted()
        {
            LogSessions.Main.LogMessage("Full GC completed");
        }
    }
}
