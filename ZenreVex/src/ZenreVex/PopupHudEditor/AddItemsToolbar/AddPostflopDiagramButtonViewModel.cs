using System;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddPostflopDiagramButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            // Reads from the shared config instance, then returns a clone so the drop never
            // shares the stored info.
            var lastPostflopDiagramInfo = ConfigPopupHudEditor.Instance.LastPostflopDiagramInfo;
            return lastPostflopDiagramInfo.CloneByProto();
        }

        public AddPostflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : 
            base(getUndoRedoManager)
        { }
    }
}
