/*
 * Keeps per-alias statistics, built by summing the cached statistics of each player in the alias,
 * on top of a KeyValueCache whose loader returns null. LoadItem does the combining, and
 * GetAliasPsd reads through the base GetItem. Event handlers drop the whole cache when statistics
 * are cleared, a manual import starts or the memory limit is reached. They drop a single alias
 * when it is saved or deleted, so its cached result is not kept after its players may have
 * changed.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using System;
using System.Linq;

namespace ZenreVex.Database
{
    public class AliasPsdCache : KeyValueCache<int, PlayerStatisticsData>
    {
        private readonly PsdCache psdCache;

        /// <summary>
        /// Leaves psdCache unset and subscribes to no events.
        /// </summary>
        protected AliasPsdCache() { }

        public AliasPsdCache(PsdCache psdCache) : base(x => null)
        {
            this.psdCache = psdCache ?? throw new ArgumentNullException(nameof(psdCache));
            Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(StatisticsCleared);
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(ManualImportStarted);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(PlayerAlias_Deleted);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(PlayerAlias_Saved);
            Workflow.Get<MemoryMonitor>().MemoryLimitReached += MemoryLimitReached;
        }

        public bool ClearOnManualImportStopped
        {
            set
            {
                // Only true is supported: it also clears the cache when a manual import stops, and
                // a false value throws.
                if (value is true)
                {
                    Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(ManualImportStopped);
                    return;
                }

                throw new NotImplementedException();
            }
        }

        public virtual PlayerStatisticsData GetAliasPsd(int aliasId)
        {
            return GetItem(aliasId);
        }

        public override PlayerStatisticsData LoadItem(int aliasId)
        {
            var alias = aliasId.GetEntityOrThrow<PlayerAlias>();

            var aliasPsd = new PlayerStatisticsData()
            {
                AliasPlayers = alias.Players.ToList(),
                AliasId = aliasId,
            };

            //Create alias by combining psds of players in it
            foreach (var player in alias.Players)
            {
                var playerPsd = psdCache.GetPsd(player);
                // Players with no cached statistics are skipped, so an alias with none yields a
                // result carrying only the alias id and player list.
                if (playerPsd != null)
                {
                    aliasPsd.AddData(playerPsd, false);
                    aliasPsd.AddReportData(playerPsd);
                }
            }

            return aliasPsd;
        }

        private void StatisticsCleared(object param)
        {
            Clear();
        }

        private void ManualImportStarted(object param)
        {
            Clear();
        }

        private void PlayerAlias_Deleted(PlayerAlias playerAlias)
        {
            RemoveFromCache(playerAlias.Id);
        }

        private void PlayerAlias_Saved(PlayerAlias playerAlias)
        {
            RemoveFromCache(playerAlias.Id);
        }

        private void MemoryLimitReached(MemoryEventArgs obj)
        {
            Clear();
        }

        private void ManualImportStopped(object param)
        {
            Clear();
        }
    }
}
