/*
 * Worker progress source like IProgressProvider, but with Stopping and Stopped events as well as
 * Started and Completed, and with no Changed event.
 */
using System;

namespace ZenreVex.Common
{
    public interface IWorkerProgressProvider
    {
        event Action Started;
        event Action Stopping;
        event Action Stopped;
        event Action Completed;

        string CurrentOperationDescription { get; }
        bool PerformingProgresslessOperation { get; }
        double ProgressPercents { get; }
        string ProgressDetails { get; }
        TimeSpan ElapsedTime { get; }
    }
}
