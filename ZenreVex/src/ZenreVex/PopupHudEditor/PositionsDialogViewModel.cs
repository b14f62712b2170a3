using Common;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Edits a set of positions: each position is switched on or off through the indexer (bound as [UTG], [BTN] …).
    /// </summary>
    public class PositionsDialogViewModel : ViewModelBase<Positions>
    {
        private Positions positions;

        public PositionsDialogViewModel(Positions model) : base(model)
        {
        }

        public override void SetModel(Positions model)
        {
            positions = model;
        }

        public override Positions GetModel(Positions model)
        {
            return positions;
        }

        public bool this[Positions position]
        {
            get => (positions & position) == position;
            set
            {
                positions = value ? positions | position : positions & ~position;
                RaisePropertyChanged("Item[]");
            }
        }
    }
}
