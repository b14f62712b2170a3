using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The blinds' frequency against a steal; the action (fold, call, raise) stays as the model has it.
    /// </summary>
    public class BlindsVsStealCellContentViewModel : SystemStatCellContentViewModel
    {
        public BlindsVsStealCellContentViewModel(BlindsVsStealCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {
        }

        public override string Name => "Blinds vs steal: " + ((BlindsVsStealCellContent)Model).ActionType;
    }
}
