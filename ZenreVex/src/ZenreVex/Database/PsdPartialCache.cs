/*
 * A PsdCache variant whose records start as blank partial records instead of being read from the
 * database. Its flush writes all records in one batch through SavePsdCachePartialCopyIn, and
 * memory-limit events leave it untouched.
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

    public class PsdPartialCache : PsdCache
    {
        /// <summary>
        /// Never reads the database: each new player gets a blank record with IsPartial set.
        /// </summary>
        public override PlayerStatisticsData LoadItem(NicknameRoom player)
        {
            var psd = new PlayerStatisticsData
                {
                    Player = player,
                    IsPartial = true,
                };
            return psd;
        }

        public override void SavePsd(PlayerStatisticsData psd)
        {
            throw new NotImplementedException();
        }

        public override void FlushAllItems()
        {
            List<PlayerStatisticsData> psds;
            lock (this.CachedItems)
            {
                psds = this.CachedItems.Values.ToList();
                // The cache is emptied together with taking the snapshot, under one lock, so a
                // record requested while writing is not one of the records being written.
                this.CachedItems.Clear();
            }
            // One id per flush, used in the counter name below together with the item total.
            int infoId = IdHelper.GenerateUniqueId();
            // copyIn is disposed after the last record, even if a write throws.
            using (SavePsdCachePartialCopyIn copyIn = new SavePsdCachePartialCopyIn())
            {
                for (int i = 0; i < psds.Count; i++)
                {
                    LogSessions.Main.IncCounter( $"SavedPsd tot = {psds.Count}, {infoId}");
                    PlayerStatisticsData item = psds[i];
                    psds[i] = null;
                    lock (item)
                    {
                        copyIn.Write(item);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty, so a memory-limit event does not drop partial records, unlike PsdCache,
        /// which keeps only auto-import changes.
        /// </summary>
        protected override void MemoryLimitReachedHandler(MemoryEventArgs e)
        {
        }
    }
}
