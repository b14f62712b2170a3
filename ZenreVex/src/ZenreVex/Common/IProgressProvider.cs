/*
 * Progress source for a long operation, read through its properties and followed through its
 * events.
 */
using System;

namespace ZenreVex.Common
{
    public interface IProgressProvider
    {
        /// <summary>
        /// Text values, elapsed time and a percentage describe the current state;
        /// PerformingProgresslessOperation flags work that has no percentage to report.
        /// </summary>
        string ProgressDetails { get; }
        string CurrentOperationDescription { get; }
        TimeSpan ElapsedTime { get; }
        Double ProgressPercents { get; }
        bool PerformingProgresslessOperation { get; }
        /// <summary>
        /// Started and Completed bracket the run, Changed and CurrentOperationChanged fire during
        /// it, and all four events carry no arguments, so handlers read the properties above.
        /// </summary>
        event Action CurrentOperationChanged;
        event Action Started;
        event Action Completed;
        event Action Changed;
    }
}
