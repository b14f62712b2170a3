/*
 * Base for toolbar buttons that act as drag sources, where each subclass builds a new item in
 * GetDragData.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public abstract class AddItemButtonViewModel : ObservableObject, IDragSource
    {
        /// <summary>
        /// Kept as a function so the manager is fetched at each access, not fixed at construction.
        /// </summary>
        private readonly Func<UndoRedoManager> _getUndoRedoManager;

        public UndoRedoManager UndoRedoManager => _getUndoRedoManager();

        public abstract object GetDragData();

        public AddItemButtonViewModel(Func<UndoRedoManager> getUndoRedoManager)
        {
            _getUndoRedoManager = getUndoRedoManager;
        }
    }
}
