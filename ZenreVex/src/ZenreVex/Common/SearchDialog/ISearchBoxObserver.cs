/*
 * Search box events for start, completion and each change of the searched text.
 */
namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchBoxObserver
    {
        void OnSearchStarted();
        void OnSearchCompleted();
        void OnSearchedTextChanged(string searchedText);
    }
}
