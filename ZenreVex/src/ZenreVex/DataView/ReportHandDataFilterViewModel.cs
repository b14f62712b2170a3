using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Edits a ReportHandDataFilter: a range editor per range condition, the action filter and
    /// the plain values. Every edit tells the observer (the report filter editor).
    /// </summary>
    public class ReportHandDataFilterViewModel : ViewModelBase<ReportHandDataFilter>, IRangeChangedObserver
    {
        private readonly IReportHandDataFilterChangedObserver _observer;
        private bool _isSettingModel;

        private RangeViewModel _fishCount, _bbAmount, _playersInHand, _tableSize, _initialStacksize, _maxFishVpip, _currentSessionLengthMinutes;
        private ReportHandDataActionFilterViewModel _actionFilter;
        private Rooms? _room;
        private int? _distanceToFish;
        private int _datePlayedHourLeft, _datePlayedHourRight;
        private bool _isZoom, _isCap, _isRegularTable, _isLimit, _isPotLimit, _isNoLimit, _isTexasHoldem, _isShortDeckFamily, _isOmaha, _isOmahaFive;
        private ShortDeckComboRules _shortDeckComboRules;
        private bool? _wentToShowdown;
        private bool _someonePostedBlindsOutOfQueue, _wonHand, _isInPositionFlop, _isOutOfPositionFlop;
        private Positions _playerPositions, _positionsOfFirstRaiser;
        private PreflopRangeHoldem _preflopRange;

        public ReportHandDataFilterViewModel(ReportHandDataFilter model, IReportHandDataFilterChangedObserver observer, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            _observer = observer;
            if (setModel)
                SetModel(model);
        }

        public override void SetModel(ReportHandDataFilter model)
        {
            _isSettingModel = true;
            Model = model;
            var def = new ReportHandDataFilter();
            FishCount = new RangeViewModel(model.FishCount, def.FishCount, this);
            BbAmount = new RangeViewModel(model.BbAmount, def.BbAmount, this);
            PlayersInHand = new RangeViewModel(model.PlayersInHand, def.PlayersInHand, this);
            TableSize = new RangeViewModel(model.TableSize, def.TableSize, this);
            InitialStacksize = new RangeViewModel(model.InitialStacksize, def.InitialStacksize, this);
            MaxFishVpip = new RangeViewModel(model.MaxFishVpip, def.MaxFishVpip, this);
            CurrentSessionLengthMinutes = new RangeViewModel(model.CurrentSessionLengthMinutes, def.CurrentSessionLengthMinutes, this);
            ActionFilter = new ReportHandDataActionFilterViewModel(model.ActionFilter, true, this);
            Room = model.Room;
            DistanceToFish = model.DistanceToFish;
            DatePlayedHourLeft = model.DatePlayedHourLeft;
            DatePlayedHourRight = model.DatePlayedHourRight;
            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            IsRegularTable = model.IsRegularTable;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimit = model.IsNoLimit;
            IsTexasHoldem = model.IsTexasHoldem;
            IsShortDeckFamily = model.IsShortDeckFamily;
            ShortDeckComboRules = model.ShortDeckComboRules;
            IsOmaha = model.IsOmaha;
            IsOmahaFive = model.IsOmahaFive;
            WentToShowdown = model.WentToShowdown;
            SomeonePostedBlindsOutOfQueue = model.SomeonePostedBlindsOutOfQueue;
            WonHand = model.WonHand;
            IsInPositionFlop = model.IsInPositionFlop;
            IsOutOfPositionFlop = model.IsOutOfPositionFlop;
            PlayerPositions = model.PlayerPositions;
            PositionsOfFirstRaiser = model.PositionsOfFirstRaiser;
            PreflopRange = model.PreflopRange;
            _isSettingModel = false;
        }

        public override ReportHandDataFilter GetModel(ReportHandDataFilter model)
        {
            model.FishCount = FishCount.GetModel(new Range());
            model.BbAmount = BbAmount.GetModel(new Range());
            model.PlayersInHand = PlayersInHand.GetModel(new Range());
            model.TableSize = TableSize.GetModel(new Range());
            model.InitialStacksize = InitialStacksize.GetModel(new Range());
            model.MaxFishVpip = MaxFishVpip.GetModel(new Range());
            model.CurrentSessionLengthMinutes = CurrentSessionLengthMinutes.GetModel(new Range());
            model.ActionFilter = ActionFilter.GetModel(new ReportHandDataActionFilter());
            model.Room = Room;
            model.DistanceToFish = DistanceToFish;
            model.DatePlayedHourLeft = DatePlayedHourLeft;
            model.DatePlayedHourRight = DatePlayedHourRight;
            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.IsRegularTable = IsRegularTable;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.IsNoLimit = IsNoLimit;
            model.IsTexasHoldem = IsTexasHoldem;
            model.IsShortDeckFamily = IsShortDeckFamily;
            model.ShortDeckComboRules = ShortDeckComboRules;
            model.IsOmaha = IsOmaha;
            model.IsOmahaFive = IsOmahaFive;
            model.WentToShowdown = WentToShowdown;
            model.SomeonePostedBlindsOutOfQueue = SomeonePostedBlindsOutOfQueue;
            model.WonHand = WonHand;
            model.IsInPositionFlop = IsInPositionFlop;
            model.IsOutOfPositionFlop = IsOutOfPositionFlop;
            model.PlayerPositions = PlayerPositions;
            model.PositionsOfFirstRaiser = PositionsOfFirstRaiser;
            model.PreflopRange = PreflopRange;
            return model;
        }

        public RangeViewModel FishCount { get => _fishCount; set => Set(ref _fishCount, value); }
        public RangeViewModel BbAmount { get => _bbAmount; set => Set(ref _bbAmount, value); }
        public RangeViewModel PlayersInHand { get => _playersInHand; set => Set(ref _playersInHand, value); }
        public RangeViewModel TableSize { get => _tableSize; set => Set(ref _tableSize, value); }
        public RangeViewModel InitialStacksize { get => _initialStacksize; set => Set(ref _initialStacksize, value); }
        public RangeViewModel MaxFishVpip { get => _maxFishVpip; set => Set(ref _maxFishVpip, value); }
        public RangeViewModel CurrentSessionLengthMinutes { get => _currentSessionLengthMinutes; set => Set(ref _currentSessionLengthMinutes, value); }
        public ReportHandDataActionFilterViewModel ActionFilter { get => _actionFilter; set => Set(ref _actionFilter, value); }
        public Rooms? Room { get => _room; set => Set(ref _room, value); }
        public int? DistanceToFish { get => _distanceToFish; set => Set(ref _distanceToFish, value); }
        public int DatePlayedHourLeft { get => _datePlayedHourLeft; set => Set(ref _datePlayedHourLeft, value); }
        public int DatePlayedHourRight { get => _datePlayedHourRight; set => Set(ref _datePlayedHourRight, value); }
        public bool IsZoom { get => _isZoom; set => Set(ref _isZoom, value); }
        public bool IsCap { get => _isCap; set => Set(ref _isCap, value); }
        public bool IsRegularTable { get => _isRegularTable; set => Set(ref _isRegularTable, value); }
        public bool IsLimit { get => _isLimit; set => Set(ref _isLimit, value); }
        public bool IsPotLimit { get => _isPotLimit; set => Set(ref _isPotLimit, value); }
        public bool IsNoLimit { get => _isNoLimit; set => Set(ref _isNoLimit, value); }
        public bool IsTexasHoldem { get => _isTexasHoldem; set => Set(ref _isTexasHoldem, value); }
        public bool IsShortDeckFamily { get => _isShortDeckFamily; set => Set(ref _isShortDeckFamily, value); }
        public ShortDeckComboRules ShortDeckComboRules { get => _shortDeckComboRules; set => Set(ref _shortDeckComboRules, value); }
        public bool IsOmaha { get => _isOmaha; set => Set(ref _isOmaha, value); }
        public bool IsOmahaFive { get => _isOmahaFive; set => Set(ref _isOmahaFive, value); }
        public bool? WentToShowdown { get => _wentToShowdown; set => Set(ref _wentToShowdown, value); }
        public bool SomeonePostedBlindsOutOfQueue { get => _someonePostedBlindsOutOfQueue; set => Set(ref _someonePostedBlindsOutOfQueue, value); }
        public bool WonHand { get => _wonHand; set => Set(ref _wonHand, value); }
        public bool IsInPositionFlop { get => _isInPositionFlop; set => Set(ref _isInPositionFlop, value); }
        public bool IsOutOfPositionFlop { get => _isOutOfPositionFlop; set => Set(ref _isOutOfPositionFlop, value); }
        public Positions PlayerPositions { get => _playerPositions; set => Set(ref _playerPositions, value); }
        public Positions PositionsOfFirstRaiser { get => _positionsOfFirstRaiser; set => Set(ref _positionsOfFirstRaiser, value); }
        public PreflopRangeHoldem PreflopRange { get => _preflopRange; set => Set(ref _preflopRange, value); }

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
                _observer?.OnReportHandDataFilterChanged(GetModel());
        }
    }
}
