/*
 * Loads hand records for a list of ids in batches. When the view reports it has loaded, up to 30
 * hands are fetched one at a time, and when it is scrolled to within 10 units of the bottom, 10
 * more are fetched. Each fetch runs GetNextHand on a worker thread, which reads the id after
 * LastLoadedHandIndex and advances that index only when the database read returns. Errors are
 * logged and turned into null, which callers skip. Hands starts as a
 * DelayedLoadingHandsCollection, but records are added to it directly rather than through its own
 * loading method.
 */
using ZenreVex.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common;
using System.Windows;
using ZenreVex.Database;
using HandModels;
using Gurock.SmartInspect;

namespace ZenreVex.DataView
{
    [Obsolete]
    public class DelayedLoadingHandsViewModel : ObservableObject, IVerticalScrollingObserver, ILoadedObserver
    {
        readonly List<int> handsIds;

        /// <summary>
        /// Number of fetch attempts LoadFirstHands makes when the collection starts empty.
        /// </summary>
        public const int FIRST_LOAD_CHUNK = 30;

        ObservableCollection<HandRecord> hands;
        
        /// <summary>
        /// Set while a scroll-triggered batch runs, so scroll events that arrive during its awaits
        /// are ignored.
        /// </summary>
        bool lockTreeScrollEvent = false;
        /// <summary>
        /// Set before any await, so LoadFirstHands does its work at most once even if it is called
        /// again.
        /// </summary>
        bool hadFirstScroll = false;

        public DelayedLoadingHandsViewModel(List<int> handsIds, List<HandRecord> initialHands = null) {
            this.handsIds = handsIds;
            this.Hands = new DelayedLoadingHandsCollection(handsIds, initialHands);
        }

        public ObservableCollection<HandRecord> Hands
        {
            get { return this.hands; }
            set { this.hands = value; RaisePropertyChanged("Hands"); }
        }

        /// <summary>
        /// Position in handsIds of the last hand read; it starts at -1 so the first fetch reads
        /// position 0.
        /// </summary>
        public int LastLoadedHandIndex = -1;

        /// <summary>
        /// Load first x hands quickly in order not to spend time and became intuitively ready to use
        /// </summary>
        public virtual async void LoadFirstHands()
        {
            if (hadFirstScroll)
                return;
            hadFirstScroll = true;
            // Initial hands passed to the constructor skip the first chunk, and they do not move
            // LastLoadedHandIndex.
            if (this.Hands.Count == 0)
            {
                for (int i = 0; i < FIRST_LOAD_CHUNK; i++)
                {
                    try
                    {
                        var hand = await this.GetNextHandAsync();
                        // Null means the ids ran out or the read failed, and the loop still makes
                        // all 30 attempts.
                        if (hand != null)
                            Hands.Add(hand);
                    }
                    catch (HandProcessingException) { }
                    catch (HandParsingException) { }
                }
            }
        }
        

        public async Task<HandRecord> GetNextHandAsync()
        {
            var loadedHnd = await Task<HandRecord>.Factory.StartNew(() => GetNextHand());
            return loadedHnd;
        }

        protected virtual HandRecord GetNextHand()
        {
            HandRecord hnd;
            // Example: with 5 ids and LastLoadedHandIndex 4, 5 < 5 is false and null is returned.
            if (LastLoadedHandIndex + 1 < handsIds.Count)
            {
                try
                {
                    var dbHnd = HandsFromDatabaseProvider.GetHand(handsIds[LastLoadedHandIndex + 1]);
                    // Because the index moves only after GetHand returns, a read that throws
                    // leaves it unchanged and the next call tries the same id again.
                    LastLoadedHandIndex++;
                    hnd = dbHnd;
                }
                catch (Exception ex)
                {
                    LogSessions.Main.LogExceptionUnique("in DelayedLoadingHandsViewModel.GetNextHand", ex, null, Level.Warning);
                    return null;
                }
            }
            else {
                return null;
            }

            return hnd;
        }

        public async void OnVerticalScroll(double extentheight, double verticalOffset, double viewportHeight)
        {
            if (lockTreeScrollEvent)
                return;

            // Example: extent 1000, viewport 300 and offset 690 give 990 >= 990, so a batch
            // starts.
            if (viewportHeight + verticalOffset >= extentheight - 10)
            { //if scrolled far
                lockTreeScrollEvent = true;
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        var hand = await this.GetNextHandAsync();
                        if (hand != null)
                            Hands.Add(hand);
                    }
                    catch (HandProcessingException) { }
                    catch (HandParsingException) { }
                }
                // Released only after all 10 awaited fetches have finished.
                lockTreeScrollEvent = false;
            }
        }

        public void OnLoaded()
        {
            this.LoadFirstHands();
        }
    }
}
