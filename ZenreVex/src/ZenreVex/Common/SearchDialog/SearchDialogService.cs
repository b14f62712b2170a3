/*
 * Shows a modal search dialog over the given items and returns what DialogService reports. It
 * builds a SearchInListDialogViewModel and a SearchInListDialogView with 12-unit margins, and lets
 * the caller style the window.
 */
using Common;
using ZenreVex.PopupHudEditor;
using System;
using System.Windows;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchDialogService<T> where T : class, ISearchableItem
    {
        /// <returns>Null if action was not successful</returns>
        public static T ShowSearchDialog(string watermark, System.Collections.Generic.IEnumerable<T> itemsToSearch, Action<Window> applyStyleToWnd = null)
        {
            DialogService dialogService = new DialogService();

            return dialogService.ShowDialog(new SearchInListDialogViewModel<T>(watermark, itemsToSearch),
                new SearchInListDialogView().WithMargin(12, 12, 12, 12), applyStyleToWnd);
        }
    }
}
