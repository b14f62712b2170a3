/*
 * Lazily loaded collection that loads a first chunk of items when the view loads, then further
 * chunks as the view nears the bottom of its scroll range. The loading flag keeps scroll-triggered
 * loads from overlapping. The loaded flag makes the first chunk load only once until the items are
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using ZenreVex.DataView;

namespace ZenreVex.Common.Controls.ViewModels
{
    public abstract class ScrollableLazyObservableCollection<TKey, TValue> : LazyObservableCollection<TKey, TValue>, IVerticalScrollingObserver, ILoadedObserver
    {
        public int FirstLoadChunk = 30;

        public int NextLoadingChunk = 10;

        private bool loading;

        private bool loaded;

        public ScrollableLazyObservableCollection(List<TKey> keys, List<TValue> initialValues = null, SessionAdvanced log = null) : base(keys, initialValues, log)
        {

        }

        public async void OnVerticalScroll(double extentheight, double verticalOffset, double viewportHeight)
        {
            if (this.loading)
            {
                return;
            }

            // Loads when the view is within 10 units of the end. For example, extent 1000, offset
            // 700 and viewport 295 give 995 >= 990, so a load starts.
            if (viewportHeight + verticalOffset >= extentheight - 10)
            {
                this.loading = true;
                await this.LoadNextAsync(this.NextLoadingChunk);
                this.loading = false;
            }
        }

        public async Task LoadFirstPortion()
        {
            // Set before awaiting so that an OnLoaded arriving during the load does not start a
            // second first chunk.
            this.loaded = true;
            await this.LoadNextAsync(this.FirstLoadChunk);
        }

        public async void OnLoaded()
        {
            if (this.loaded)
            {
                return;
            }

            await this.LoadFirstPortion();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Reset so that the next OnLoaded loads a first chunk again.
            this.loaded = false;
        }
    }
}
