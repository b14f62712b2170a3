/*
 * View model for a dialog that picks one item from a list by typing. It owns a SearchBoxViewModel
 * wired to a SearchController that uses the word-by-word policy, no folder root and a cap of 300
 * hits, and it acts as that controller's item provider. The controller's results replace
 * SearchResults. Each forwarded text change reselects the first hit if the current selection no
 * longer hits. Arrow keys move the selection among hit items, and Ok ends the dialog with
 * SelectedItem as the result.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchInListDialogViewModel<T> : ObservableObject, ISearchableItemsProvider, IKeyUpDownObserver, IDialogViewModel<T> where T : ISearchableItem
    {
        private bool showItems;
        private readonly SearchController searchController;

        private SearchBoxViewModel _searchBox;
        private ObservableCollection<T> _items;
        private ObservableCollection<T> _searchResults;
        private T _selectedItem;

        /// <summary>
        /// Set only from the constructor argument here, and it raises no change notification.
        /// </summary>
        public bool ShowItems { get => showItems; set => showItems = value; }

        /// <param name="itemsToSeach">Will be automatically filtered. Don`t need to add Property Nickname.</param>
        public SearchInListDialogViewModel(string watermark, IEnumerable<T> itemsToSeach, bool showItems = false)
        {
            ShowItems = showItems;

            // Items is filled before the controller exists, so GetSearchableItems always has a
            // collection to read.
            Items = itemsToSeach.ToObservableCollection();

            SearchBox = new SearchBoxViewModel(searchController = new SearchController(this, new SearchHitPolicyWordByWord(), null, 300));

            SearchBox.SearchTextChanged += SearchBox_SearchTextChanged;

            SearchBox.Watermark = watermark;

            // Subscribing after construction is early enough, because the controller only raises
            // results from a later timer tick.
            searchController.SearchResultsUpdated += SearchController_SearchResultsUpdated;
        }

        public SearchBoxViewModel SearchBox
        {
            get => _searchBox;
            set { _searchBox = value; RaisePropertyChanged(nameof(SearchBox)); }
        }

        /// <summary>
        /// Never null
        /// </summary>
        public ObservableCollection<T> Items
        {
            get => _items;
            set { _items = value; RaisePropertyChanged(nameof(Items)); }
        }

        public ObservableCollection<T> SearchResults
        {
            get => _searchResults;
            set { _searchResults = value; RaisePropertyChanged(nameof(SearchResults)); }
        }

        public T SelectedItem
        {
            get => _selectedItem;
            set { _selectedItem = value; RaisePropertyChanged(nameof(SelectedItem)); }
        }

        public void OnKeyArrowDownDown()
        {
            // While searching, navigation walks SearchResults, which holds only hits; otherwise it
            // walks the full Items list.
            ObservableCollection<T> currentContent = SearchBox.IsSearching ? SearchResults : Items;

            // With no selection, or a selection not in the current list, the arrow keys do
            // nothing.
            if (SelectedItem != null)
            {
                int currentSelectedIndex = currentContent.IndexOf(SelectedItem);

                if (currentSelectedIndex != -1)
                {
                    // Selects the nearest following item whose HitsSearchCriteria is true. For
                    // example, from index 2 with items 3 and 4 not hitting and 5 hitting, it
                    // selects 5. If there is none, the selection stays.
                    for (int i = currentSelectedIndex + 1; i < currentContent.Count; i++)
                    {
                        if (currentContent[i].HitsSearchCriteria)
                        {
                            SelectedItem = currentContent[i];
                            break;
                        }
                    }
                }
            }
        }

        public void OnKeyArrowUpDown()
        {
            ObservableCollection<T> currentContent = SearchBox.IsSearching ? SearchResults : Items;

            if (SelectedItem != null)
            {
                int currentSelectedIndex = currentContent.IndexOf(SelectedItem);

                if (currentSelectedIndex != -1)
                {
                    // Mirror of the down case, searching towards index 0.
                    for (int i = currentSelectedIndex - 1; i >= 0; i--)
                    {
                        if (currentContent[i].HitsSearchCriteria)
                        {
                            SelectedItem = currentContent[i];
                            break;
                        }
                    }
                }
            }
        }

        #region IDialogViewModel

        public ICommand CancelCommand => new RelayCommand(() => { DialogCanceled(); });

        /// <summary>
        /// Ok is available only when an item is selected.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(() => { DialogSuccess(); }, () => SelectedItem != null);

        private void SearchBox_SearchTextChanged(string searchedText)
        {
            // This runs as soon as the text changes, before the controller's 500 ms delayed search
            // re-tags the items. HitsSearchCriteria here therefore reflects the last completed
            // search.
            if (SelectedItem == null || !SelectedItem.HitsSearchCriteria)
                SelectedItem = Items.FirstOrDefault(x => x.HitsSearchCriteria);
        }

        public event Action DialogSuccess;
        public event Action DialogCanceled;
        /// <summary>
        /// The dialog result is simply the selection at the moment it is read.
        /// </summary>
        public T DialogResult => SelectedItem;

        #endregion

        #region ISearchableItemsProvider

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            // The controller scores every item in Items on each search, not just the current
            // results.
            return Items.Select(x => (ISearchableItem)x);
        }

        #endregion

        private void SearchController_SearchResultsUpdated(List<ISearchableItem> foundSearchableItems)
        {
            // The cast back to T holds because every found item came from Items.
            SearchResults = foundSearchableItems.Select(x => (T)x).ToObservableCollection();
        }
    }
}
