using System;
using System.Threading;
using Common;

namespace CalsaLia
{
    /// <summary>
    /// Tells the observer when a full garbage collection approaches and when it has completed. The
    /// threshold (1-99) sets how early the approach is signalled; it needs concurrent GC off
    /// (App.config).
    /// </summary>
    public class GCNotifier
    {
        private readonly IGCNotifierObserver _observer;

        public GCNotifier(IGCNotifierObserver observer, int threshold)
        {
            _observer = observer;
            GC.RegisterForFullGCNotification(threshold, threshold);
            new Thread(WaitForFullGC) { IsBackground = true, Name = "GCNotifier" }.Start();
        }

        private void WaitForFullGC()
        {
            while (true)
            {
                if (GC.WaitForFullGCApproach() == GCNotificationStatus.Succeeded)
                    _observer.OnFullGCApproach();

                if (GC.WaitForFullGCComplete() == GCNotificationStatus.Succeeded)
                    _observer.OnFullGCCompleted();
            }
        }
    }
}
