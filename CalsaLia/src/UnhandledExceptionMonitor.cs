using System;

namespace CalsaLia
{
    /// <summary>
    /// Reports exceptions no code caught on threads other than the UI thread (the UI thread's
    /// go to Dispatcher.UnhandledException).
    /// </summary>
    public static class UnhandledExceptionMonitor
    {
        public static event Action<Exception> UnhandledException;

        static UnhandledExceptionMonitor()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                UnhandledException?.Invoke(e.ExceptionObject as Exception ?? new Exception(e.ExceptionObject?.ToString()));
        }
    }
}
