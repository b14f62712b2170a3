/*
 * Edits a GameTypesRange: the poker game, betting limit flags, cash or tournament, straddle, zoom,
 * cap, four numeric ranges and an optional room. Short deck models are shown as
 * PokerGames.MixedGame plus a separate combo rules choice, and GetModel maps that choice back to
 * the short deck flags. The limit flags act as a radio group and so do cash and tournament:
 * setting one true clears the others, while setting one false leaves the rest alone, so all of
 * them may be false. SetModel fills the editable values and GetModel writes them into a model
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Poker;
using dalbeRel;

namespace ZenreVex.Config
{
    public class GameTypesRangeViewModel : ViewModelBase<GameTypesRange>
    {
        private List<NullableItem<Rooms?>> _availableRooms;
        private PokerGames _pokerGame;
        private ShortDeckComboRules _shortDeckRules;
        private bool _isNoLimit;
        private bool _isLimit;
        private bool _isPotLimit;
        private bool _isCash;
        private bool _isTourney;
        private bool _hasStraddle;
        private bool _isZoom;
        private bool _isCap;
        private RangeViewModel _playersInHandRange;
        private RangeViewModel _tableSizeRange;
        private RangeViewModel _bbAmountRange;
        private RangeViewModel _ante;
        private bool _isNoLimitOrPotLimit;
        private NullableItem<Rooms?> _room;

        public GameTypesRangeViewModel(GameTypesRange model, bool setModel = true, object parent = null) :
            base(model, setModel, parent)
        {
            // Builds the room choices: every Rooms value except Unrecognized, sorted by its name
            // as text, with a null entry inserted at index 0 so the first item means no room. For
            // example, values B, A, Unrecognized become null, A, B, each wrapped in a
            // NullableItem.
            var sourceList = EnumHelper.GetValues<Rooms>().Cast<Rooms?>().ToList();
            sourceList.Remove(Rooms.Unrecognized);
            sourceList.SortBy(r => r.ToString());
            sourceList.Insert(0, null);
            AvailableRooms = sourceList.Select(r => new NullableItem<Rooms?>(r)).ToList();
        }

        public override void SetModel(GameTypesRange model)
        {
            // A short deck model is shown as MixedGame, and its combo rules go into
            // ShortDeckRules.
            if (model.IsShortDeckFamily)
            {
                PokerGame = PokerGames.MixedGame;
                ShortDeckRules = model.ShortDeckComboRules;
            }
            else
            {
                // Reading NonShortDeckPokeGame can throw InvalidOperationException when the
                // model's game flags give no valid game. The error is logged and the editor falls
                // back to NLHE instead of failing to load.
                try
                {
                    PokerGame = model.NonShortDeckPokeGame;
                }
                catch (InvalidOperationException)
                {
                    LogSessions.Main.LogError("Invalid poker game types options in GameTypesRangeViewModel.SetModel. GameTypes -> Reset to Default is recommended");
                    PokerGame = PokerGames.NLHE;
                }
                

            }

            // The order matters because each true limit setter clears the others. If a model has
            // both IsNoLimit and IsLimit true, IsLimit is assigned later and wins, leaving
            // IsNoLimit false. If IsNoLimitOrPotLimit is true, its setter runs last of the four
            // and clears the other three. Cash and tournament work the same way, so tournament
            // wins when both are true.
            IsNoLimit = model.IsNoLimit;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimitOrPotLimit = model.IsNoLimitOrPotLimit;
            IsCash = model.IsCash;
            IsTourney = model.IsTourney;
            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            HasStraddle = model.HasStraddlePoster;
            // Players in hand and table size ranges are created with IsRightInfinityPossible
            // turned off; the big blind amount and ante ranges keep the RangeViewModel default.
            PlayersInHandRange = new RangeViewModel(model.PlayersInHandRange, null, null){IsRightInfinityPossible = false};
            TableSizeRange = new RangeViewModel(model.TableSizeRange, null, null){IsRightInfinityPossible = false};
            BBAmountRange = new RangeViewModel(model.BBAmountRange, null, null);
            Ante = new RangeViewModel(model.AnteRange, null, null);
            Room = new NullableItem<Rooms?>(model.Room);
        }

        public override GameTypesRange GetModel(GameTypesRange model)
        {
            model.IsNoLimit = IsNoLimit;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.IsCash = IsCash;
            model.IsTourney = IsTourney;
            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.PlayersInHandRange = PlayersInHandRange.GetModel();
            model.TableSizeRange = TableSizeRange.GetModel();
            model.BBAmountRange = BBAmountRange.GetModel();
            model.AnteRange = Ante.GetModel();

            model.IsNoLimitOrPotLimit = IsNoLimitOrPotLimit;
            model.HasStraddlePoster = HasStraddle;
            model.Room = Room.Value;

            // Any game but MixedGame is written straight to PokerGame. MixedGame clears the game
            // flags, then marks the model as short deck family with the chosen combo rules, the
            // reverse of the mapping in SetModel.
            if (PokerGame != PokerGames.MixedGame)
            {
                model.PokerGame = PokerGame;
            }
            else
            {
                model.ClearPokerGameFlags();
                model.IsShortDeckFamily = true;
                model.ShortDeckComboRules = ShortDeckRules;
            }
            return model;
        }

        public List<NullableItem<Rooms?>> AvailableRooms
        {
            get { return _availableRooms; }
            set
            {
                _availableRooms = value;
                RaisePropertyChanged(nameof(AvailableRooms));
            }
        }



        /// <summary>
        /// Every ShortDeckComboRules value is offered, in the order EnumHelper returns them.
        /// </summary>
        private readonly List<ShortDeckComboRules> _availableShortDeckRules = EnumHelper.GetValues<ShortDeckComboRules>().ToList();
        public List<ShortDeckComboRules> AvailableShortDeckRules => _availableShortDeckRules;


        /// <summary>
        /// Only these four games can be picked. MixedGame is the entry that stands for a short deck
        /// game.
        /// </summary>
        private readonly List<PokerGames> _availablePokerGames = new List<PokerGames>(){PokerGames.NLHE, PokerGames.PLO, PokerGames.PLO5, PokerGames.MixedGame};
        public List<PokerGames> AvailablePokerGames => _availablePokerGames;

        public PokerGames PokerGame
        {
            get { return _pokerGame; }
            set
            {
                _pokerGame = value;
                RaisePropertyChanged(nameof(PokerGame));
            }
        }

        public ShortDeckComboRules ShortDeckRules
        {
            get { return _shortDeckRules; }
            set
            {
                _shortDeckRules = value;
                RaisePropertyChanged(nameof(ShortDeckRules));
            }
        }

        /// <summary>
        /// Clearing the other flags cannot loop: they are set to false, and a false value never
        /// clears anything. Each cleared flag raises its own change notification inside its setter,
        /// before this one does.
        /// </summary>
        public bool IsNoLimit
        {
            get { return _isNoLimit; }
            set
            {
                _isNoLimit = value;
                if (value)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged(nameof(IsNoLimit));
            }
        }

        public bool IsLimit
        {
            get { return _isLimit; }
            set
            {
                _isLimit = value;
                if (value)
                {
                    IsPotLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged(nameof(IsLimit));
            }
        }

        public bool IsPotLimit
        {
            get { return _isPotLimit; }
            set
            {
                _isPotLimit = value;
                if (value)
                {
                    IsLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;
                }
                RaisePropertyChanged(nameof(IsPotLimit));
            }
        }

        /// <summary>
        /// Cash and tournament exclude each other in the same way. Setting IsCash true sets
        /// IsTourney false, but setting it false does not turn IsTourney on.
        /// </summary>
        public bool IsCash
        {
            get { return _isCash; }
            set
            {
                _isCash = value;
                if (value)
                {
                    IsTourney = false;
                }
                RaisePropertyChanged(nameof(IsCash));
            }
        }

        public bool IsTourney
        {
            get { return _isTourney; }
            set
            {
                _isTourney = value;
                if (value)
                {
                    IsCash = false;
                }
                RaisePropertyChanged(nameof(IsTourney));
            }
        }

        public bool HasStraddle
        {
            get { return _hasStraddle; }
            set
            {
                _hasStraddle = value;
                RaisePropertyChanged(nameof(HasStraddle));
            }
        }

        public bool IsZoom
        {
            get { return _isZoom; }
            set
            {
                _isZoom = value;
                RaisePropertyChanged(nameof(IsZoom));
            }
        }

        public bool IsCap
        {
            get { return _isCap; }
            set
            {
                _isCap = value;
                RaisePropertyChanged(nameof(IsCap));
            }
        }

        public RangeViewModel PlayersInHandRange
        {
            get { return _playersInHandRange; }
            set
            {
                _playersInHandRange = value;
                RaisePropertyChanged(nameof(PlayersInHandRange));
            }
        }

        public RangeViewModel TableSizeRange
        {
            get { return _tableSizeRange; }
            set
            {
                _tableSizeRange = value;
                RaisePropertyChanged(nameof(TableSizeRange));
            }
        }

        public RangeViewModel BBAmountRange
        {
            get { return _bbAmountRange; }
            set
            {
                _bbAmountRange = value;
                RaisePropertyChanged(nameof(BBAmountRange));
            }
        }

        public RangeViewModel Ante
        {
            get { return _ante; }
            set
            {
                _ante = value;
                RaisePropertyChanged(nameof(Ante));
            }
        }

        /// <summary>
        /// This combined flag is the fourth member of the limit group: setting it true clears no
        /// limit, pot limit and limit, and setting any of those true clears this one.
        /// </summary>
        public bool IsNoLimitOrPotLimit
        {
            get { return _isNoLimitOrPotLimit; }
            set
            {
                _isNoLimitOrPotLimit = value;
                if (value)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimit = false;
                }
                RaisePropertyChanged(nameof(IsNoLimitOrPotLimit));
            }
        }
        

        public NullableItem<Rooms?> Room
        {
            get { return _room; }
            set
            {
                _room = value;
                RaisePropertyChanged(nameof(Room));
            }
        }
    }
}
