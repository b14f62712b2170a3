/*
 * Editable list of filters with its own undo history; adding an item opens the filter search
 * dialog.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    public class FiltersListViewModel : ListViewModel<Filter, MultiEntityViewModel<Filter>>
    {
        public FiltersListViewModel(List<Filter> model) : base(model, new UndoRedoManager(), h => new MultiEntityViewModel<Filter>(h))
        {
        }

        public override void OnAddNewItemExecute()
        {
            var filter = SearchMultiEntityDialogService.ShowSearchDialog<Filter>();
            // A cancelled search returns null and leaves the list unchanged.
            if (filter != null)
            {
                AddItem(new MultiEntityViewModel<Filter>(filter));
            }
        }
    }
}
