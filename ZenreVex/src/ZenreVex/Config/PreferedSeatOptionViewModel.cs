using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the preferred seat for one table size.
    /// </summary>
    public class PreferedSeatOptionViewModel : ViewModelBase<PreferedSeatOption>
    {
        private int _tableSize;
        private int _preferedSeat;

        public PreferedSeatOptionViewModel(PreferedSeatOption model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(PreferedSeatOption model)
        {
            TableSize = model.TableSize;
            PreferedSeat = model.PreferedSeat;
        }

        public override PreferedSeatOption GetModel(PreferedSeatOption model)
        {
            model.TableSize = TableSize;
            model.PreferedSeat = PreferedSeat;
            return model;
        }

        public int TableSize { get => _tableSize; set { _tableSize = value; RaisePropertyChanged(nameof(TableSize)); } }

        public int PreferedSeat { get => _preferedSeat; set { _preferedSeat = value; RaisePropertyChanged(nameof(PreferedSeat)); } }
    }
}
