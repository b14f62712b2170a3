/*
 * Cell view model for effective stack size cells; it relies on SystemStatCellContentViewModel for
 * everything and only fixes the displayed name to "Effective stack size in bb".
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeCellContentViewModel(EffStacksizeCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {
        }

        #region Overrides of CellContentViewModel
        public override string Name => "Effective stack size in bb";
        #endregion
    }
}
