using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The hand strength expression of a filter: its root card. Cells and operators are indented
    /// by MaxCardsTreeLevel, the depth of the deepest nested card.
    /// </summary>
    public class HandStrengthExpressionPanelViewModel : ViewModelBase<HandStrengthCard>
    {
        private readonly UndoRedoManager undoRedoManager;
        private HandStrengthCardViewModel rootCard;
        private int maxCardsTreeLevel;

        public HandStrengthExpressionPanelViewModel(HandStrengthCard model, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            this.undoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public HandStrengthCardViewModel RootCard { get => rootCard; set { rootCard = value; RaisePropertyChanged(); } }

        public int MaxCardsTreeLevel { get => maxCardsTreeLevel; set { maxCardsTreeLevel = value; RaisePropertyChanged(); } }

        public override void SetModel(HandStrengthCard model)
        {
            base.SetModel(model);
            RootCard = new HandStrengthCardViewModel(model, undoRedoManager, null) { Parent = this };
            UpdateTreeLevels();
        }

        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            return RootCard.GetModel(model);
        }

        public void UpdateTreeLevels()
        {
            RootCard.UpdateChildTreeLevels();
            MaxCardsTreeLevel = RootCard.TreeLevel;
        }
    }
}
