using System.Threading;

namespace Common
{
    public static class ThreadHelper
    {
        /// <summary>True on a single-threaded apartment thread, such as the UI thread.</summary>
        public static bool IsSTAThread()
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
        }
    }
}
