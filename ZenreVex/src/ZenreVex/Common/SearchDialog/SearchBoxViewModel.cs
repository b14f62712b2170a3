/*
 * Turns changes to the search box text into observer calls. Going from blank to non-blank text
 * starts a search, and going back to blank completes it; IsSearching mirrors those two states.
 * Each change made while searching is forwarded to the observer and then to SearchTextChanged.
 */
using Common;
using System;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchBoxViewModel : ObservableObject
    {
        public event Action<string> SearchTextChanged = (x) => { /* empty */ }; // Just empty to auto Invoke w/o null checking

        private readonly ISearchBoxObserver iSearchboxObserver;

        private string watermark;
        private bool isSearching;
        private string searchedText;

        public SearchBoxViewModel(ISearchBoxObserver iSearchBoxObserver)
        {
            iSearchboxObserver = iSearchBoxObserver;
        }

        public string Watermark
        {
            get => watermark;
            set { watermark = value; RaisePropertyChanged(nameof(Watermark)); }
        }

        public bool IsSearching
        {
            get => isSearching;
            set { isSearching = value; RaisePropertyChanged(nameof(IsSearching)); }
        }

        public string SearchedText
        {
            get => searchedText;
            // The order matters. The start check runs before the change is forwarded, so for "" to
            // "ab" IsSearching is already true and "ab" is forwarded. Completion runs first on
            // clearing, so for "ab" to "" IsSearching is false and the blank text is not
            // forwarded. Whitespace-only text counts as blank.
            set
            {
                // Started?
                if (string.IsNullOrWhiteSpace(searchedText) && !string.IsNullOrWhiteSpace(value))
                    SearchStarted();

                // Ended? Completed?
                if (!string.IsNullOrWhiteSpace(searchedText) && string.IsNullOrWhiteSpace(value))
                    SearchCompleted();

                // Normal search
                if (searchedText != value)
                    SearchedTextChanged(value);

                // Set
                searchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        private void SearchStarted()
        {
            iSearchboxObserver.OnSearchStarted();
            IsSearching = true;
        }

        private void SearchCompleted()
        {
            iSearchboxObserver.OnSearchCompleted();
            IsSearching = false;
        }

        private void SearchedTextChanged(string newSearchedText)
        {
            // Changes made while not searching, such as one whitespace value replacing another,
            // are dropped.
            if (IsSearching)
            {
                iSearchboxObserver.OnSearchedTextChanged(newSearchedText);
                SearchTextChanged(newSearchedText);
            }
        }
    }
}
