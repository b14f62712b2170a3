/*
 * Backs a dialog for picking one entity of type T from its repository. The constructor wraps the
 * entities twice: Items holds the first 100 for the plain list, and ItemsToSearch holds all of
 * them, which the search controller reads through GetSearchableItems. The controller writes its
 * matches into SearchResults. Each text change moves SelectedItem to the first match when the
 * current item no longer matches. The arrow keys step through SearchResults while a search is
 * active and through Items otherwise, and DialogResult unwraps the selected item back to its
 * model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.Common
{
    public class SearchMultiEntityDialogViewModel<T> : ObservableObject, ISearchableItemsProvider, IKeyUpDownObserver, IDialogViewModel<T> where T : MultiEntity
    {
        private bool _ShowItems;
        public bool ShowItems { get => _ShowItems; set => _ShowItems = value; }

        public SearchMultiEntityDialogViewModel(string watermark, bool showItems = false) : this()
        {
            ShowItems = showItems;
            SearchBox.Watermark = watermark;
        }

        public SearchMultiEntityDialogViewModel()
        {
            // Only the first 100 entities are wrapped for display; searching still covers all
            // entities through ItemsToSearch.
            Items = Workflow.Get<EntityRepository<T>>()
                .Entities
                .Select(x => new MultiEntityViewModel<T>(x))
                .Take(100)
                .ToObservableCollection();

            ItemsToSearch = Workflow.Get<EntityRepository<T>>()
                .Entities
                .Select(x => new MultiEntityViewModel<T>(x))
                .ToObservableCollection();

            // The controller is kept in a field so its results event can be subscribed below; the
            // search box sends text to it, and it queries this object as the item provider using
            // the word-by-word hit policy.
            SearchBox = new Common.SearchDialog.SearchBoxViewModel(_searchController = new SearchController(this, new SearchHitPolicyWordByWord(), null));
            SearchBox.SearchTextChanged += HandleSearchTextChanged;
            _searchController.SearchResultsUpdated += HandleSearchResultsUpdated;
        }

        public ObservableCollection<MultiEntityViewModel<T>> ItemsToSearch { get; set; }

        private void HandleSearchTextChanged(string searchText)
        {
            // Keeps the current selection while it still matches the new text; otherwise picks the
            // first match in ItemsToSearch, or null if none.
            if (SelectedItem == null || !SelectedItem.HitsSearchCriteria)
                SelectedItem = ItemsToSearch.FirstOrDefault(x => x.HitsSearchCriteria);
        }

        private SearchController _searchController;
        private SearchBoxViewModel _SearchBox;
        public SearchBoxViewModel SearchBox
        {
            get { return _SearchBox; }
            set
            {
                _SearchBox = value;
                RaisePropertyChanged("SearchBox");
            }
        }

        private ObservableCollection<MultiEntityViewModel<T>> _Items;
        public ObservableCollection<MultiEntityViewModel<T>> Items
        {
            get { return _Items; }
            set
            {
                _Items = value;
                RaisePropertyChanged("Items");
            }
        }

        private ObservableCollection<MultiEntityViewModel<T>> _SearchResults;
        public ObservableCollection<MultiEntityViewModel<T>> SearchResults
        {
            get { return _SearchResults; }
            set
            {
                _SearchResults = value;
                RaisePropertyChanged("SearchResults");
            }
        }

        private MultiEntityViewModel<T> _SelectedItem;
        public MultiEntityViewModel<T> SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }


        private string _Watermark;
        public string Watermark { get => _Watermark; set => _Watermark = value; }

        public IEnumerable<ISearchableItem> GetSearchableItems()
        {
            return ItemsToSearch;
        }

        public void OnKeyArrowDownDown()
        {
            // The list walked depends on whether a search is active at the moment the key is
            // pressed.
            var selectableItems = SearchBox.IsSearching ? SearchResults : Items;
            // With no selection, or one that is not in the walked list, the key does nothing. For
            // example, with index 2 selected in 5 items, Down checks 3 and then 4 and takes the
            // first that hits the search criteria, keeping the current selection if neither does.
            if(SelectedItem != null)
            {
                var index = selectableItems.IndexOf(SelectedItem);
                if(index != -1)
                {
                    for(int i = index + 1; i < selectableItems.Count; i++)
                    {
                        if (selectableItems[i].HitsSearchCriteria)
                        {
                            SelectedItem = selectableItems[i];
                            break;
                        }
                    }
                }
            }
        }

        public void OnKeyArrowUpDown()
        {
            var selectableItems = SearchBox.IsSearching ? SearchResults : Items;
            if (SelectedItem != null)
            {
                var index = selectableItems.IndexOf(SelectedItem);
                if (index != -1)
                {
                    // Mirrors the Down case, walking back from index - 1 to 0 and skipping items
                    // that do not hit the search criteria.
                    for(int i = index - 1; i >= 0; i--)
                    {
                        if (selectableItems[i].HitsSearchCriteria)
                        {
                            SelectedItem = selectableItems[i];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each read creates a new command object.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(Cancel);

        /// <summary>
        /// OK can run only while an item is selected.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(Ok, OkCanExecute);

        /// <summary>
        /// Both commands invoke these events directly, so a listener must be attached before either
        /// command runs.
        /// </summary>
        public event Action DialogSuccess;
        public event Action DialogCanceled;

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public T DialogResult => SelectedItem?.GetModel();

        private void HandleSearchResultsUpdated(List<ISearchableItem> results)
        {
            // Every result must be a MultiEntityViewModel<T>, as ItemsToSearch supplies; any other
            // item makes Cast throw InvalidCastException when the collection is built.
            SearchResults = results.Cast<MultiEntityViewModel<T>>().ToObservableCollection();
        }

        private void Cancel()
        {
            DialogCanceled();
        }

        private void Ok()
        {
            DialogSuccess();
        }

        private bool OkCanExecute()
        {
            return SelectedItem != null;
        }
    }
}
