using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Edits a TournamentInfoFilter; every edit tells the observer (the report filter editor).
    /// </summary>
    public class TournamentInfoFilterViewModel : ViewModelBase<TournamentInfoFilter>, IRangeChangedObserver
    {
        private readonly ITournamentFilterChangedObserver _observer;
        private bool _isSettingModel;
        private RangeViewModel _buyIn, _initialStacksizeInBb, _totalPlayers, _tableSize;
        private Rooms? _room;
        private long _tournamentId;
        private bool _hasBounty;
        private bool _isTournamentInfoTableSizeFitlerVisibile;

        public TournamentInfoFilterViewModel(TournamentInfoFilter model, ITournamentFilterChangedObserver observer, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            _observer = observer;
            if (setModel)
                SetModel(model);
        }

        public override void SetModel(TournamentInfoFilter model)
        {
            _isSettingModel = true;
            Model = model;
            var def = new TournamentInfoFilter();
            BuyIn = new RangeViewModel(model.BuyIn, def.BuyIn, this);
            InitialStacksizeInBb = new RangeViewModel(model.InitialStacksizeInBb, def.InitialStacksizeInBb, this);
            TotalPlayers = new RangeViewModel(model.TotalPlayers, def.TotalPlayers, this);
            TableSize = new RangeViewModel(model.TableSize, def.TableSize, this);
            Room = model.Room;
            TournamentId = model.TournamentId;
            HasBounty = model.HasBounty;
            _isSettingModel = false;
        }

        public override TournamentInfoFilter GetModel(TournamentInfoFilter model)
        {
            model.BuyIn = BuyIn.GetModel(new Range());
            model.InitialStacksizeInBb = InitialStacksizeInBb.GetModel(new Range());
            model.TotalPlayers = TotalPlayers.GetModel(new Range());
            model.TableSize = TableSize.GetModel(new Range());
            model.Room = Room;
            model.TournamentId = TournamentId;
            model.HasBounty = HasBounty;
            return model;
        }

        /// <summary>The table size editor is shown only by the tournament reports that set this.</summary>
        public bool IsTournamentInfoTableSizeFitlerVisibile
        {
            get => _isTournamentInfoTableSizeFitlerVisibile;
            set { _isTournamentInfoTableSizeFitlerVisibile = value; RaisePropertyChanged(); }
        }

        public RangeViewModel BuyIn { get => _buyIn; set => Set(ref _buyIn, value); }
        public RangeViewModel InitialStacksizeInBb { get => _initialStacksizeInBb; set => Set(ref _initialStacksizeInBb, value); }
        public RangeViewModel TotalPlayers { get => _totalPlayers; set => Set(ref _totalPlayers, value); }
        public RangeViewModel TableSize { get => _tableSize; set => Set(ref _tableSize, value); }
        public Rooms? Room { get => _room; set => Set(ref _room, value); }
        public long TournamentId { get => _tournamentId; set => Set(ref _tournamentId, value); }
        public bool HasBounty { get => _hasBounty; set => Set(ref _hasBounty, value); }

        public void OnRangeChanged(Range range)
        {
            NotifyChanged();
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            if (!_isSettingModel)
                _observer?.OnTournamentFilterChanged(GetModel());
        }
    }
}
