/*
 * Lists filter groups as FilterGroupViewModel entries, handing the undo-redo manager and a null
 * second argument to the base list.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public class AvailableFilterGroupsViewModel : MultiEntityListViewModel<FilterGroup, FilterGroupViewModel>
    {
        public AvailableFilterGroupsViewModel(UndoRedoManager undoRedoManager) : base(undoRedoManager, null)
        {
            
        }
    }
}
