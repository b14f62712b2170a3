/*
 * Keeps player statistics records in memory, keyed by nickname and room, and writes them back
 * through PsdSaveHelper. A record that is missing from the database is created empty. The cache
 * clears itself on StatisticsCleared and ManualImportStarted. On a memory-limit event it keeps
 * only records flagged IsChangedByAutoImport. The save paths take a snapshot of CachedItems or
 * lock it, then lock the single record while saving it.
 */
namespace ZenreVex.Database
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.DataModel;
    using ZenreVex.Import;
    using ZenreVex.Poker;

    public class PsdCache : KeyValueCache<NicknameRoom, PlayerStatisticsData>, IPlayerStatisticsDataProvider
    {
        #region Public Fields

        public bool IsFlushing;

        #endregion Public Fields

        #region Constructors / Destructors

        public PsdCache()
            : base(item => null)
        {
            Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(h => Clear());
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(h => Clear());
            Workflow.Get<MemoryMonitor>().MemoryLimitReached += MemoryLimitReachedHandler;
        }

        #endregion Constructors / Destructors

        #region Public Properties

        public bool ClearOnManualImportStopped
        {
            set
            {
                if (value)
                {
                    Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(h => Clear());
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.CachedItems.Count == 0;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators
        /// <summary>
        /// Falls back to an empty record for the player when the database has none, so the result
        /// is not null.
        /// </summary>
        public override PlayerStatisticsData LoadItem(NicknameRoom player)
        {
            PlayerStatisticsData psd = new PsdFromDatabaseProvider().GetPsd(player);
            if (psd == null)
            {
                psd = new PlayerStatisticsData { Player = player };
            }
            return psd;
        }

        /// <summary>
        /// Does nothing when the player is not cached. The record is saved while both the cache
        /// lock and the record's lock are held, so a flush that locks the same record waits for it.
        /// </summary>
        public void SavePsd(NicknameRoom player)
        {
            lock (CachedItems)
            {
                var psd = CachedItems?.GetValue(player);
                if (psd != null)
                {
                    lock (psd)
                    {
                        this.SavePsd(psd);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the write to PsdSaveHelper.OverridePsdData; the other save paths in this class
        /// call it while holding the record's lock.
        /// </summary>
        public virtual void SavePsd(PlayerStatisticsData psd)
        {
            PsdSaveHelper.OverridePsdData(psd);
        }

        #endregion

        /// <summary>
        /// Items stay in the cache while they are saved and are taken out once the flush ends, so a
        /// record requested during the flush is served from memory rather than loaded again.
        /// </summary>
        public virtual void FlushAllItems()
        {
            List<PlayerStatisticsData> psds;
            lock (this.CachedItems)
            {
                psds = this.CachedItems.Values.ToList();
            }
            // Remembers which records were written, so the RemoveAll at the end takes out only
            // those; records added during the flush stay cached.
            var flushed = new HashSet<PlayerStatisticsData>(psds);

            for (int i = 0; i < psds.Count; i++)
            {
                PlayerStatisticsData item = psds[i];
                // The cache lock is not held while saving, so other players can be read and added
                // meanwhile. The record lock keeps a concurrent SavePsd or
                // FlushChangedByAutoImport from saving the same record at the same time.
                lock (item)
                {
                    this.SavePsd(item);
                    // Dropping the list reference; the saved record stays cached until the
                    // whole list has been written.
                    psds[i] = null;
                }
            }

            lock (this.CachedItems)
            {
                this.CachedItems.RemoveAll(h => flushed.Contains(h.Value));
            }
        }

        /// <summary>
        /// True when at least one cached record with hands played carries the auto-import flag.
        /// Records that have only tournament summaries do not count here.
        /// </summary>
        public bool HasChangedAfterAutoImport()
        {
            lock (this.CachedItems)
            {
                return this.CachedItems.Values.Any(h => h.TotalHandsCount > 0 && h.IsChangedByAutoImport);
            }
        }

        public void FlushChangedByAutoImport()
        {
            LogSessions.AutoImport.EnterMethod("FlushChangedByAutoImport");
            List<PlayerStatisticsData> psds;
            lock (this.CachedItems)
            {
                psds = this.CachedItems.Values.ToList();
            }

            // A record qualifies when it is flagged and has hands or tournament summaries. It
            // stays cached after saving.
            foreach (var item in psds.Where(h => (h.TotalHandsCount > 0 || h.TournamentSummaries.Count > 0) && h.IsChangedByAutoImport))
            {
                lock (item)
                {
                    this.SavePsd(item);
                    // The flag is cleared inside the lock right after the save, so a second call
                    // does not write the record again unless it has been flagged again.
                    item.IsChangedByAutoImport = false;
                }
            }
            LogSessions.AutoImport.LeaveMethod("FlushChangedByAutoImport");
        }

        protected virtual void MemoryLimitReachedHandler(MemoryEventArgs e)
        {
            lock (this.CachedItems)
            {
                // Records changed by auto-import are kept so their unsaved changes are not lost;
                // all others are dropped.
                this.CachedItems.RemoveAll(h => !h.Value.IsChangedByAutoImport);
            }
        }

        #region IPlayerStatisticsDataProvider Members

        public virtual PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            return this.GetItem(player);
        }

        #endregion
    }
}
