/*
 * Observer side of the search box that debounces typing and runs the search. Each text change is
 * lower-cased and stored as the latest query, and a 500 ms DispatcherTimer fires once. If that
 * query is still the latest at that point, every provided item is scored with the hit policy and
 * tagged with its hit flag and priority, up to MaxResultsCount hits. Folder hit flags are then
 * recomputed from the root, if there is one. SearchResultsUpdated is raised with the hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchController : ISearchBoxObserver
    {
        private int maxResultsCount;
        private readonly ISearchableItemsProvider searchableItemsProvider;
        private readonly ISearchHitPolicy iSearchHitPolicy;
        private readonly ISearchableFolder searchableFolderRoot;
        private Action<List<ISearchableItem>> searchResultsUpdated;
        private string actualSearchedText;

        /// <summary>
        /// Read on every tick, so a new value applies to the next search that runs.
        /// </summary>
        public int MaxResultsCount { get => maxResultsCount; set => maxResultsCount = value; }
        public event Action<List<ISearchableItem>> SearchResultsUpdated { add => searchResultsUpdated += value; remove => searchResultsUpdated -= value; }

        public SearchController(ISearchableItemsProvider iSearchableItemsProvider, ISearchHitPolicy iSearchHitPolicy, ISearchableFolder iSearchableFolderRoot, int maxResultsCount = 150)
        {
            MaxResultsCount = maxResultsCount;

            searchableItemsProvider = iSearchableItemsProvider;
            this.iSearchHitPolicy = iSearchHitPolicy;
            searchableFolderRoot = iSearchableFolderRoot;
        }

        public void OnSearchStarted()
        {
        }

        public void OnSearchCompleted()
        {
        }

        public void OnSearchedTextChanged(string searchedText)
        {
            // The query is lower-cased here. The word-by-word policy lower-cases the item text
            // itself, so matching ignores case.
            searchedText = searchedText.ToLower();
            // actualSearchedText always holds the newest query, while each timer's closure keeps
            // its own copy to compare against it.
            actualSearchedText = searchedText;

            // One timer per change. Typing "a", "ab", "abc" within 500 ms starts three timers, and
            // only the one captured with "abc" matches actualSearchedText and searches.
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(500);
            dispatcherTimer.Start();
            dispatcherTimer.Tick += (x, y) =>
            {
                // Disabling on the first tick makes each timer fire once.
                dispatcherTimer.IsEnabled = false;

                // Enough time has passed, lets see on which search we stopped
                if (searchedText == actualSearchedText)
                {
                    int resultsCount = 0;

                    List<ISearchableItem> foundSearchableItems = new List<ISearchableItem>();

                    foreach (ISearchableItem iSearchableItem in searchableItemsProvider.GetSearchableItems())
                    {
                        // Once MaxResultsCount hits have been found, the remaining items are not
                        // scored. They are reset to no hit with priority int.MaxValue, so flags
                        // from an earlier search do not linger.
                        if (resultsCount < MaxResultsCount)
                        {
                            int itemSearchPriority = iSearchHitPolicy.GetHitSearchedTextPriority(iSearchableItem.SearchableText, searchedText);

                            // The policy signals "no match" with int.MaxValue.
                            iSearchableItem.HitsSearchCriteria = itemSearchPriority != int.MaxValue;
                            iSearchableItem.SearchPriority = itemSearchPriority;

                            // Max results
                            if (iSearchableItem.HitsSearchCriteria)
                            {
                                resultsCount++;
                                foundSearchableItems.Add(iSearchableItem);
                            }
                        }
                        else // Max results
                        {
                            iSearchableItem.HitsSearchCriteria = false;
                            iSearchableItem.SearchPriority = int.MaxValue;
                        }
                    }

                    // Runs after all items are tagged, because the folder recursion reads each
                    // item's HitsSearchCriteria.
                    if (searchableFolderRoot != null)
                        IsHitSearchedText(searchableFolderRoot);

                    // Only the hits are passed, in provider order; they are not sorted by
                    // priority.
                    searchResultsUpdated?.Invoke(foundSearchableItems);
                }
            };
        }

        /// <returns>True - if has any HitSearchText children (searchableItems or folders)</returns>
        private bool IsHitSearchedText(ISearchableFolder searchableFolder)
        {
            // Every subfolder is visited, with no early exit, so each one in the tree gets its own
            // HasSearchHitedItems set. A folder is flagged if any descendant folder or any of its
            // own items hits.
            bool hasAnyChildWhichIsHitedSearchedText = false;
            foreach (ISearchableFolder subSearchableFolders in searchableFolder.GetChildSearhableFolders())
                if (IsHitSearchedText(subSearchableFolders))
                    hasAnyChildWhichIsHitedSearchedText = true;

            searchableFolder.HasSearchHitedItems = hasAnyChildWhichIsHitedSearchedText || searchableFolder.GetChildSearchableItems().Any(x => x.HitsSearchCriteria);
            return searchableFolder.HasSearchHitedItems;
        }
    }
}
