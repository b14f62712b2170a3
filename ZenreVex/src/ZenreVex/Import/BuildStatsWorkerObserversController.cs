/*
 * Merges the progress of several build-stats workers into one report for the import progress
 * display. Each worker's BuildStatsObserver calls the On methods. The controller keeps the
 * observers of the current run and sums their counters. It turns the first start and the last
 * finish into single Started, Stopped or Completed events. One lock guards the observer list and
 * the state flags, and events are raised while that lock is held.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Import.Observers;
using ZenreVex.Properties;

namespace ZenreVex.Import
{
    public class BuildStatsWorkerObserversController : IWorkerProgressProvider
    {
        private int handsCountToImport;
        public int HandsCountToImport { get => handsCountToImport; set => handsCountToImport = value; }
        public event Action Started;
        public event Action Stopping;
        public event Action Stopped;
        public event Action Completed;
        public Stopwatch Clock = new Stopwatch();
        public bool IsWorking;
        public bool IsStopping;
        public bool IsStopped;
        public bool IsCompleted;

        public BuildStatsWorkerObserversController(int handsCountToImport)
        {
            HandsCountToImport = handsCountToImport;
        }

        private System.Collections.Generic.List<BuildStatsObserver> observers = new System.Collections.Generic.List<BuildStatsObserver>();
        private object observersLockObject = new object();

        public int HandsCountImported
        {
            get
            {
                // The sum runs over the observers registered since the current run began.
                lock (observersLockObject)
                    return observers.Sum(h => h.HandsHandled);
            }
        }

        public int ErrorCount
        {
            get
            {
                lock (observersLockObject)
                    return observers.Sum(h => h.ErrorsHandled);
            }
        }

        public double Speed => HandsCountImported / Clock.Elapsed.TotalSeconds;

        /// <summary>
        /// While stopping, progress does not advance, and the description switches to saving
        /// statistics into the database.
        /// </summary>
        public bool PerformingProgresslessOperation => IsStopping;

        /// <summary>
        /// For example, 250 hands imported out of 1000 gives 25.0.
        /// </summary>
        public double ProgressPercents => HandsCountImported * 100.0 / HandsCountToImport;

        public string ProgressDetails => $"{HandsCountImported}/{HandsCountToImport} {MainWindow.Hands}, {Speed.Rounded(0)} {MainWindow.HandsPerSecond}";

        public string CurrentOperationDescription => IsStopping ? MainWindow.SavingStatsIntoDatabase : MainWindow.BuildStatsOperationDescription;

        public TimeSpan ElapsedTime => Clock.Elapsed;

        public void OnBswStarted(BuildStatsObserver observer)
        {
            lock (observersLockObject)
            {
                // Only the first worker of a run starts the clock, drops the previous run's
                // observers and raises Started. Stopwatch.Start resumes without a reset, so time
                // from earlier runs of this controller carries over.
                if (!IsWorking)
                {
                    Clock.Start();

                    observers.Clear();
                    Started?.Invoke();
                }
                observers.AddIfNotContains(observer);
                IsWorking = true;
            }
        }

        public void OnBswPreviewStop(BuildStatsObserver observer)
        {
            lock (observersLockObject)
            {
                // Stopping is raised once per stop, however many workers report it, and IsStopping
                // stays set until the run ends.
                if (!IsStopping)
                {
                    LogSessions.Import.LogMessage("STOPPING import");
                    Stopping?.Invoke();
                }
                IsStopping = true;
            }
        }

        public void OnBswStopped(BuildStatsObserver observer)
        {
            lock (observersLockObject)
            {
                // Observers clear IsPreviewing before calling here, so only the last worker to
                // finish sees every flag cleared and ends the run.
                var isStoppedBw = observers.All(h => !h.IsPreviewing);
                if (isStoppedBw)
                {
                    IsStopping = false;
                    IsWorking = false;
                    IsStopped = true;

                    Clock.Stop();

                    Stopped?.Invoke();

                    LogSessions.Import.LogMessage("Import STOPPED");
                }
            }
        }

        public void OnBswCompleted(BuildStatsObserver observer)
        {
            lock (observersLockObject)
            {
                // The same rule as for stopping applies: the run ends as completed only when no
                // observer is still previewing.
                var isCompletedBw = observers.All(h => !h.IsPreviewing);
                if (isCompletedBw)
                {
                    IsStopping = false;
                    IsWorking = false;
                    IsCompleted = true;

                    Clock.Stop();

                    Completed?.Invoke();

                    LogSessions.Import.LogMessage("Import COMPLETED");
                }
            }
        }
    }
}
