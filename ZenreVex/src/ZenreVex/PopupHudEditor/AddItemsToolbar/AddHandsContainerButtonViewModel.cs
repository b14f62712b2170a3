/*
 * Supplies the drag payload for a hands container: a fresh, empty container in a 600 by 600 page
 * item, with the current undo manager passed to both view models.
 */
using System;
using System.Windows;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddHandsContainerButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            return new StatPageItemViewModel(new StatPageItem
            {
                Bounds = new Rect(0, 0, 600, 600)
            }, new HandsContainerViewModel(new HandsContainer(), UndoRedoManager), UndoRedoManager);
        }

        public AddHandsContainerButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : 
            base(getUndoRedoManager)
        { }
    }
}
