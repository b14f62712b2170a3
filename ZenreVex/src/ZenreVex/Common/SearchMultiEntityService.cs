/*
 * Sends entity searches to the dialog service's generic search dialog, with the localized search
 * text plus an ellipsis as its argument; Filter has its own shortcut method.
 */
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class SearchMultiEntityService<T> : ISearchEntityService<T> where T : MultiEntity
    {
        public T Search()
        {
            return SearchMultiEntityDialogService.ShowSearchDialog<T>();
        }
    }

    public partial class SearchMultiEntityDialogService
    {
        public static T ShowSearchDialog<T>() where T : MultiEntity
        {
            return ShowSearchDialog<T>(Properties.Common.SearchDotted + "...");
        }


        public static Filter ShowFilterSearchDialog()
        {
            return ShowSearchDialog<Filter>(Properties.Common.SearchDotted + "...");
        }
    }
}
