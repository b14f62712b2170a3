using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import.Observers;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Builds the statistics of the hands stored in the database but not built yet, on several
    /// threads through HandBatchWriter. Each built hand is marked; when the run ends the players
    /// cache is saved and the last built hand is stored, so the next run goes on from there.
    /// </summary>
    public class BuildStatsWorker : EnumerationWorkerThreaded<HandRecord>
    {
        private readonly HandBatchWriter handBatchWriter;
        private readonly PsdCache psdCache;
        private readonly IUnbuiltHandsProvider unbuiltHandsProvider;

        public BuildStatsWorker(IUnbuiltHandsProvider unbuiltHandsProvider, PsdCache psdCache, int threadsCount)
            : base(GetHands(unbuiltHandsProvider).GetEnumerator(), threadsCount)
        {
            this.unbuiltHandsProvider = unbuiltHandsProvider;
            this.psdCache = psdCache;
            handBatchWriter = new HandBatchWriter(psdCache);
        }

        private IBuildStatsWorkerObserver BuildStatsWorkerObserver => EnumerationWorkerObserver as IBuildStatsWorkerObserver;

        /// <summary>
        /// Starts a run with its observer when there are hands to build; returns null otherwise.
        /// onEnded, when given, is called once the run completes or stops.
        /// </summary>
        public static BuildStatsWorker StartIfUnbuiltHands(Action<Worker> onEnded = null)
        {
            var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
            int count = unbuiltHandsProvider.GetUnbuiltHandsCount();
            if (count == 0)
                return null;
            var worker = new BuildStatsWorker(unbuiltHandsProvider, Workflow.Get<PsdCache>(), Math.Max(1, Environment.ProcessorCount - 1));
            worker.EnumerationWorkerObserver = new BuildStatsObserver(new BuildStatsWorkerObserversController(count));
            if (onEnded != null)
            {
                worker.Completed += onEnded;
                worker.Stopped += onEnded;
            }
            worker.Start();
            return worker;
        }

        private static IEnumerable<HandRecord> GetHands(IUnbuiltHandsProvider unbuiltHandsProvider)
        {
            foreach (var hh in unbuiltHandsProvider.GetUnbuiltHands())
            {
                HandRecord hand = null;
                try
                {
                    hand = HandRecord.Parse(hh.HhDatabaseId, hh.Room, hh.Hh);
                }
                catch (Exception ex)
                {
                    LogSessions.Import.LogExceptionUnique("in BuildStatsWorker.GetHands()", ex, level: Level.Warning);
                }
                if (hand != null)
                    yield return hand;
            }
        }

        public override void Handle(HandRecord item)
        {
            try
            {
                handBatchWriter.Calc(item, true, false);
                unbuiltHandsProvider.MarkHandAsBuilt(item.HandId);
            }
            catch (Exception ex) when (!(ex is DataFatalException))
            {
                if (!(ex is HandProcessingException))
                    LogSessions.Import.LogExceptionUnique("in BuildStatsWorker.Handle()", ex, level: Level.Warning);
                BuildStatsWorkerObserver?.OnErrorInHand(item);
            }
        }

        protected override void OnCompleted()
        {
            SavePlayersCache();
            base.OnCompleted();
        }

        protected override void OnStopped()
        {
            SavePlayersCache();
            base.OnStopped();
        }

        private void SavePlayersCache()
        {
            BuildStatsWorkerObserver?.OnPreviewSavePlayersCache();
            psdCache.FlushAllItems();
            unbuiltHandsProvider.Flush();
            BuildStatsWorkerObserver?.OnPlayersCacheSaved();
        }
    }
}
