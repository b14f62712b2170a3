/*
 * Supplies the drag payload for a tabs element: an 800 by 600 page item holding a popup with a
 * single page named "new tab", so the dropped element starts with one tab. No item Id is set here,
 * and the current undo manager goes to both view models.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddTabsButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            return new StatPageItemViewModel(
                new StatPageItem
                {
                    Bounds = new Rect(0, 0, 800, 600) // note, not set item Id
                },
                new PopupViewModel(
                    new Popup()
                    {
                        StatPages = new List<StatPage>()
                        {
                            new StatPage() {Name = "new tab"}
                        }
                    },
                    UndoRedoManager), UndoRedoManager);
        }

        public AddTabsButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) :
            base(getUndoRedoManager)
        { }
    }
}
