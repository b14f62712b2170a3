using System.Threading;

namespace CalsaLia
{
    /// <summary>
    /// One running copy per user session: the first copy holds a named mutex for its whole life.
    /// </summary>
    public static class ApplicationInstanceHelper
    {
        private const string MutexName = "CalsaLia.SingleInstance";

        private static Mutex _mutex;

        /// <summary>
        /// Waits up to timeoutMs for a copy that is still running (e.g. one closing for a restart) to
        /// exit; true when it is still there afterwards.
        /// </summary>
        public static bool IsAnotherInstanceExisted(int timeoutMs)
        {
            _mutex = new Mutex(false, MutexName);
            try
            {
                return !_mutex.WaitOne(timeoutMs);
            }
            catch (AbandonedMutexException)
            {
                // The previous copy ended without releasing it; this copy now owns it.
                return false;
            }
        }
    }
}
