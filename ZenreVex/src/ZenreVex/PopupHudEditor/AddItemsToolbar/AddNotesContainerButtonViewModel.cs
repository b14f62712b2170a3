/*
 * Supplies the drag payload for a notes container: an empty container in a 400 by 300 page item.
 * The notes view model gets null as its second argument, while the page item gets the undo
 * manager.
 */
using System;
using System.Windows;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddNotesContainerButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            return new StatPageItemViewModel(new StatPageItem
            {
                Bounds = new Rect(0, 0, 400, 300)
            }, new NotesContainerViewModel(new NotesContainer(), null), UndoRedoManager);
        }

        public AddNotesContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : 
            base(getUndoRedoManager)
        { }
    }
}
