using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public partial class SearchMultiEntityDialogService
    {
        /// <summary>
        /// Opens the modal search over all entities of type T and returns the chosen one, or null when cancelled.
        /// </summary>
        public static T ShowSearchDialog<T>(string watermark) where T : MultiEntity
        {
            return new DialogService().ShowDialog(new SearchMultiEntityDialogViewModel<T>(watermark),
                new SearchInListDialogView().WithMargin(12, 12, 12, 12));
        }
    }
}
