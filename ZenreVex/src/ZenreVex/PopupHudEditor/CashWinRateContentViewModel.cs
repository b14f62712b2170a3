/*
 * Text cell view model for cash win rate cells; it adds only the fixed label "Cash WinRate"
 * returned by ToString, and leaves all editing to TextCellContentViewModel.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class CashWinRateContentViewModel : TextCellContentViewModel
    {
        public CashWinRateContentViewModel(CashWinRateCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {
        }


        public override string ToString()
        {
            return "Cash WinRate";
        }
    }
}
