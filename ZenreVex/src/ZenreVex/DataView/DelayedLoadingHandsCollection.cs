/*
 * Holds a list of hand ids and adds one hand record per call, fetched by id from the database
 * provider on a worker thread. LoadNextHandAsync checks LoadedHandIndex against the id count,
 * awaits the fetch of the id at that index, adds the result and then moves the index on.
 * GetNextHand therefore depends on the index not having been advanced yet.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using System.Windows;
using ZenreVex.Common;
using HandModels;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    public class DelayedLoadingHandsCollection : ThreadSafeObservableCollection<HandRecord>
    {
        readonly List<int> handsIds;

        public DelayedLoadingHandsCollection(List<int> handsIds, List<HandRecord> initialHands = null) : base(initialHands) 
        {
            this.handsIds = handsIds;
        }

        int loadedHandIndex = 0;

        public int LoadedHandIndex
        {
            get { return this.loadedHandIndex; }
            private set { this.loadedHandIndex = value; }
        }

        public virtual async void LoadNextHandAsync()
        {
            if (handsIds.Count > LoadedHandIndex)
            {
                var loadedHnd = await Task<HandRecord>.Factory.StartNew(() => GetNextHand());
                this.Add(loadedHnd);
                // Example: with 3 ids and LoadedHandIndex 2, the id at position 2 is fetched and
                // added, the index becomes 3, and later calls do nothing.
                LoadedHandIndex++;
            }
        }


        /// <summary>
        /// Runs on a worker thread and reads the id at LoadedHandIndex; the caller has
        /// already checked that it exists.
        /// </summary>
        HandRecord GetNextHand()
        {
            var dbHnd = HandsFromDatabaseProvider.GetHand(handsIds[LoadedHandIndex]);
            
            return dbHnd;
        }
    }
}
