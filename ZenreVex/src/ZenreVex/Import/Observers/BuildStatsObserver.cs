/*
 * Tracks one build-stats worker by counting handled hands and errors and keeping flags for its
 * place in the start-stop cycle. It passes start, stop and finish on to the shared controller. It
 * also times each save of the players cache and logs the duration in seconds.
 */
using Common;
using Gurock.SmartInspect;
using HandModels;
using System.Diagnostics;

namespace ZenreVex.Import.Observers
{
    public class BuildStatsObserver : IBuildStatsWorkerObserver, IEnumerationWorkerObserver<HandRecord>, IWorkerObserver
    {
        private BuildStatsWorkerObserversController controller;
        public int HandsHandled;
        /// <summary>
        /// Set when the worker is about to start and cleared when it stops or completes. The
        /// controller ends a run only when this flag is clear on every observer.
        /// </summary>
        public bool IsPreviewing;
        public bool IsStopRequested;
        public bool IsSavingPlayersCache;
        public int ErrorsHandled;
        public Stopwatch CacheSaveClock = new Stopwatch();

        public BuildStatsWorkerObserversController GetController()
        {
            return controller;
        }

        public void SetController(BuildStatsWorkerObserversController bswController)
        {
            controller = bswController;
        }

        public BuildStatsObserver(BuildStatsWorkerObserversController bswController)
        {
            SetController(bswController);
        }

        public void OnItemHandled(HandRecord item)
        {
            HandsHandled++;
        }

        public void OnPreviewStarted()
        {
            IsPreviewing = true;
        }

        public void OnStarted()
        {
            GetController().OnBswStarted(this);
        }

        public void OnPreviewStopped()
        {
            IsStopRequested = true;
            GetController().OnBswPreviewStop(this);
        }

        public void OnStopped()
        {
            // Flags are cleared before the controller is told, so its check sees this observer as
            // finished.
            IsStopRequested = false;
            IsPreviewing = false;
            GetController().OnBswStopped(this);
        }

        public void OnCompleted()
        {
            IsStopRequested = false;
            IsPreviewing = false;
            GetController().OnBswCompleted(this);
        }

        public void OnPreviewSavePlayersCache()
        {
            IsSavingPlayersCache = true;
            // Restart resets the clock, so each logged value covers a single save.
            CacheSaveClock.Restart();
        }

        public void OnPlayersCacheSaved()
        {
            IsSavingPlayersCache = false;
            CacheSaveClock.Stop();
            global::Common.Logger.Main.WatchDouble("SavinglayersCacheParallelTime", CacheSaveClock.Elapsed.TotalSeconds);
        }

        public void OnErrorInHand(HandRecord item)
        {
            ErrorsHandled++;
        }
    }
}
