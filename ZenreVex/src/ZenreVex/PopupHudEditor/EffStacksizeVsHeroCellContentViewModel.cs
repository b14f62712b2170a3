using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeVsHeroCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeVsHeroCellContentViewModel(EffStacksizeVsHeroCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {
        }

        public override string Name => Properties.Poker.EffStacksizeVsHero;
    }
}
