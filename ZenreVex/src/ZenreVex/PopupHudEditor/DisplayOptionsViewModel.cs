/*
 * Edits a popup HUD's DisplayOptions: SetModel spreads a model's values over child range,
 * position, filter, room and hot-key view models plus plain flags, and GetModel writes them back
 * into a supplied model. Each stack-size setting that the model keeps twice, once in big blinds
 * and once in M, is shown as one range plus a unit flag and split again on save. The view model's
 * own property changes, its child view models' property changes and the two filter lists'
 * collection changes are all forwarded as the single Changed event, while ModelUpdated is raised
 * once partway through SetModel. GetModel reads child view models that only SetModel creates, so
 * SetModel has to run before GetModel.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.RoomsDialog;
using ZenreVex.Model;
using ZenreVex.Poker;
using dalbeRel;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// A DisplayOptions editor. Setters store the value and raise PropertyChanged. A few setters
	/// also keep a derived flag in step, such as the "doesn't matter" flags or
	/// IsAllStreetsSelected.
	/// </summary>
	public class DisplayOptionsViewModel : ViewModelBase<DisplayOptions>
	{
		/// <summary>
		/// Both events start with an empty delegate, so ModelUpdated() and Changed() can be invoked
		/// with no subscribers and never meet a null delegate.
		/// </summary>
		public event System.Action ModelUpdated = delegate { };
		public event System.Action Changed = delegate { };

		/// <summary>
		/// Set to true while SetModel copies the model into properties and set back to false just
		/// before ModelUpdated is raised. This class only writes the field and never reads it.
		/// </summary>
		public bool IsSettingModel = false;
		public static List<Rooms> _allRoomsList;
		/// <summary>
		/// Built from RoomsHelper.AllRooms on first access and then shared by every instance
		/// through the static field. Because the backing field is public, setting it to null makes
		/// the next access rebuild the list.
		/// </summary>
		public static List<Rooms> AllRoomsList => _allRoomsList ??= RoomsHelper.AllRooms.ToList();

		public DisplayOptionsViewModel(DisplayOptions model) : base(model)
		{
			// Every property setter raises PropertyChanged, so this subscription turns each
			// assignment into Changed, including the assignments SetModel makes while loading.
			PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
		}

		public override void SetModel(DisplayOptions model)
		{
			IsSettingModel = true;
			// Unlike the other ranges, the second argument here is the default options' players
			// range, not the zero-to-infinity range, and the right end cannot be infinite.
			PlayersInHandRange = new RangeViewModel(model.InitialPlayersRange, DisplayOptions.Default.InitialPlayersRange) { IsRightInfinityPossible = false };
			BigBlindRange = new RangeViewModel(model.BBRange, Range.ZeroToInfInstance);
			AnteRange = new RangeViewModel(model.Ante, Range.ZeroToInfInstance);
			// The model keeps both an M and a BB range. An unbounded M range is taken to mean the
			// setting is in big blinds. For example, M = ZeroToInf and BB = 10..20 shows 10..20
			// with the BB flag set. If the M range is bounded, it wins. GetModel applies the same
			// rule in reverse, so the unit survives a save and load.
			if (model.InitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsStacksizeInBB = true;
			}
			else
			{
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsStacksizeInM = true;
			}
			// The effective initial stack uses the same M-or-BB choice as the stack size above.
			if (model.EffInitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInBB = true;
			}
			else
			{
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInM = true;
			}
			// The effective stack against the hero uses the same M-or-BB choice.
			if (model.EffInitialStackVsHeroInM.Equals(Range.ZeroToInf))
			{
				EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInBB, Range.ZeroToInfInstance);
				IsEffStackVsHeroInBB = true;
			}
			else
			{
				EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInM, Range.ZeroToInfInstance);
				IsEffStackVsHeroInM = true;
			}
			// The hero's own initial stack uses the same M-or-BB choice.
			if (model.HerosInitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsHerosStacksizeInBB = true;
			}
			else
			{
				HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsHerosStacksizeInM = true;
			}
			// The effective stack among the next players uses the same M-or-BB choice.
			if (model.EffInitialStackAmongNextPlayersInM.Equals(Range.ZeroToInf))
			{
				EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInBB, Range.ZeroToInfInstance);
				IsEffStackAmongNextPlayersInBB = true;
			}
			else
			{
				EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInM, Range.ZeroToInfInstance);
				IsEffStackAmongNextPlayersInM = true;
			}
			// These first-action ranges store their unit as an explicit flag rather than through
			// an unbounded partner range. So the M flag is simply the negation of the BB flag.
			EffStackOnFirstActionRange = new RangeViewModel(model.EffStackOnFirstActionRange, Range.ZeroToInf);
			IsEffStackOnFirstActionInBB = model.IsEffStackOnFirstActionInBB;
			IsEffStackOnFirstActionInM = !IsEffStackOnFirstActionInBB;
			EffStackOnFirstActionAmongVpipedRange = new RangeViewModel(model.EffStackOnFirstActionAmongVpipedRange, Range.ZeroToInf);
			IsEffStackOnFirstActionAmongVpipedInBB = model.IsEffStackOnFirstActionAmongVpipedInBB;
			IsEffStackOnFirstActionAmongVpipedInM = !model.IsEffStackOnFirstActionAmongVpipedInBB;
			HandsRange = new RangeViewModel(model.HandsRange, Range.ZeroToInfInstance);
			IsZoom = model.IsZoom;
			IsNotPacific = model.IsNotPacific;
			ChipsumRange = new RangeViewModel(model.Chipsum, Range.ZeroToInfInstance);
			PlayersPositions = new PositionsDialogViewModel(model.Position);
			HerosPositions = new PositionsDialogViewModel(model.HerosPosition);
			IsReg = model.IsReg;
			IsFish = model.IsFish;
			ShowOnPreflop = model.ShowOnPreflop;
			ShowOnFlop = model.ShowOnFlop;
			ShowOnTurn = model.ShowOnTurn;
			ShowOnRiver = model.ShowOnRiver;
			// The model's preflop in-position flag maps to "acts after hero" and out-of-position
			// maps to "acts before hero". GetModel reverses this mapping. Each assignment also
			// recomputes IsActsOnPreflopDoesntMatter.
			IsActsOnPreflopAfterHero = model.IsInPositionToHeroPreflop;
			IsActsOnPreflopBeforeHero = model.IsOutOfPositionToHeroPreflop;
			// Each assignment also recomputes IsPositionPostlopDoesntMatter through
			// UpdatePositionPostflop.
			IsInPositionToHeroOnPostflop = model.IsInPositionToHero;
			IsOutOfPositionToHeroOnPostflop = model.IsOutOfPositionToHero;
			PlayersLeftInHandRange = new RangeViewModel(model.PlayersLeftRange, DisplayOptions.Default.PlayersLeftRange)
			{
				IsRightInfinityPossible = false
			};
			// Limits the players-left range to 2..10, so a stored 1..12 is shown as 2..10. These
			// edits come before the range's PropertyChanged is subscribed at the end of the block
			// below, so they do not raise Changed through that handler.
			if (PlayersLeftInHandRange.Left < 2)
			{
				PlayersLeftInHandRange.Left = 2;
			}
			if (PlayersLeftInHandRange.Right > 10)
			{
				PlayersLeftInHandRange.Right = 10;
			}
			HideIfPlayerFolded = model.HideWhenPlayerFolded;
			// The model holds filter ids, which GetEntities resolves to Filter entities. GetModel
			// turns them back into ids.
			IncludingFilters = new FiltersListViewModel(model.FiltersToHit.GetEntities<Filter>().ToList());
			ExcludingFilters = new FiltersListViewModel(model.ExcludingFilters.GetEntities<Filter>().ToList());
			IsExcludingFiltersOr = model.IsExcludingFiltersOR;
			IsIncludingFiltersOr = model.IsIncludingFiltersOR;
			IsPlayerDid3bet = model.IsPlayerDid3bet;
			IsPlayerDidCall3bet = model.IsPlayerDidCall3bet;
			IsPlayerDidCallOpenRaise = model.IsPlayerDidCallOpenRaise;
			IsPlayerDidOpenRaise = model.IsPlayerDidOpenRaise;
			IsHuOnFlop = model.IsHuOnFlop;
			// IsSettingModel is cleared and ModelUpdated is raised before the child subscriptions
			// and before the assignments that follow. Those include IsIgnored, opportunities,
			// rooms, straddle, game and hot key.
			IsSettingModel = false;
			ModelUpdated();
			// Forwards edits made inside each child range or positions view model as Changed. The
			// subscriptions go onto the instances just created, since SetModel replaces the
			// children each time it runs.
			PlayersInHandRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			BigBlindRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			AnteRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			ChipsumRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			PlayersPositions.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			HerosPositions.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			HandsRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			PlayersLeftInHandRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			StacksizeRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			HerosStacksizeRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			EffStackVsHeroRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			EffStacksizeRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			EffStackOnFirstActionAmongVpipedRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			EffStackOnFirstActionRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			EffStackAmongNextPlayersRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			// Adding or removing an including or excluding filter also raises Changed.
			IncludingFilters.Items.CollectionChanged += Items_CollectionChanged;
			ExcludingFilters.Items.CollectionChanged += Items_CollectionChanged1;
			IsIgnored = model.IsIgnored;
			// OpportunitiesRange is created and subscribed after ModelUpdated has already fired.
			OpportunitiesRange = new RangeViewModel(model.Opportunities, Range.ZeroToInf);
			OpportunitiesRange.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			// A filter is preselected only when the id is non-default, was set manually and is
			// valid. Otherwise the dialog starts with null. The short-circuit order means
			// GetEntityOrThrow runs only for an id that has passed IsValidEntityId.
			OpportunitiesFilterDialog = new SelectableMultiEntityViewModel<Filter>(model.OpportuniesFilterId == default || !model.IsOpportunityFilterIdSetManually || !model.OpportuniesFilterId.IsValidEntityId<Filter>() ? null : model.OpportuniesFilterId.GetEntityOrThrow<Filter>(), true);
			OpportunitiesFilterDialog.PropertyChanged += DisplayOptionsViewModel_PropertyChanged;
			// A non-empty exclusion list turns into a selection: the included rooms, or all rooms,
			// minus the excluded ones. For example, all = {A,B,C,D}, included = null and excluded
			// = {B} gives {A,C,D}. A null ExcludingRooms makes ?.Count null, so the comparison is
			// false and the included rooms, or the cached full list, are used.
			RoomsDialog = model.ExcludingRooms?.Count > 0
				? new RoomsDialogViewModel(((IEnumerable<Rooms>)model.IncludingRooms ?? RoomsHelper.AllRooms).Except(model.ExcludingRooms).ToList())
				: new RoomsDialogViewModel(model.IncludingRooms ?? AllRoomsList);
			PlayerPostedStraddle = model.PlayerPostedStraddle;
			HeroPostedStraddle = model.HeroPostedStraddle;
			HandHasStraddle = model.HandHasStraddle;
			PlayerNotPostedStraddle = model.PlayerNotPostedStraddle;
			HeroNotPostedStraddle = model.HeroNotPostedStraddle;
			HandHasNotStraddle = model.HandHasNotStraddle;
			// With no game in the model, the five game flags keep their current values. Otherwise
			// the flag that matches the model's game is set and the other four are cleared.
			if (model.PokerGame != null)
			{
				IsOmaha = model.PokerGame == PokerGames.Omaha;
				IsHoldem = model.PokerGame == PokerGames.Holdem;
				IsShortDeck = model.PokerGame == PokerGames.ShortDeck;
				IsShortDeckSbt = model.PokerGame == PokerGames.ShortDeckSbt;
				IsOmahaFive = model.PokerGame == PokerGames.OmahaFive;
			}
			// A missing combo is replaced by an empty HotKeyCombo so the input always has
			// something to edit. GetModel turns an empty combo back into null.
			HotKey = new Common.Controls.CustomControls.HotKeyInput.HotKeyInputViewModel(model.HotKeyCombo ?? new HotKeyCombo());
			HideIfHotKeyIsReleased = model.RollbackOnHotKeyReleased;
			HideIfHotKeyPressed = model.HideOnHotKeyPressed;
			// Hot-key edits reach Changed through a separate handler, subscribed after the hot-key
			// view model is created.
			HotKey.PropertyChanged += HotKey_PropertyChanged;
		}

		/// <summary>
		/// Writes into the supplied model and returns that same instance. Fields this view model
		/// does not cover are left as they were.
		/// </summary>
		public override DisplayOptions GetModel(DisplayOptions model)
		{
			model.InitialPlayersRange = PlayersInHandRange.GetModel();
			model.BBRange = BigBlindRange.GetModel();
			model.Ante = AnteRange.GetModel();
			model.Chipsum = ChipsumRange.GetModel();
			model.HideWhenPlayerFolded = HideIfPlayerFolded;
			model.Position = PlayersPositions.GetModel();
			model.HerosPosition = HerosPositions.GetModel();
			model.ExcludingFilters = ExcludingFilters.GetModel().Select(_ => _.Id).ToList();
			model.FiltersToHit = IncludingFilters.GetModel().Select(_ => _.Id).ToList();
			model.IsExcludingFiltersOR = IsExcludingFiltersOr;
			model.IsIncludingFiltersOR = IsIncludingFiltersOr;
			model.HandsRange = HandsRange.GetModel();
			model.IsInPositionToHero = IsInPositionToHeroOnPostflop;
			model.IsOutOfPositionToHero = IsOutOfPositionToHeroOnPostflop;
			model.IsInPositionToHeroPreflop = IsActsOnPreflopAfterHero;
			model.IsOutOfPositionToHeroPreflop = IsActsOnPreflopBeforeHero;
			model.IsFish = IsFish;
			model.IsReg = IsReg;
			model.IsHuOnFlop = IsHuOnFlop;
			model.IsNotPacific = IsNotPacific;
			model.IsPlayerDid3bet = IsPlayerDid3bet;
			model.IsPlayerDidCall3bet = IsPlayerDidCall3bet;
			model.IsPlayerDidCallOpenRaise = IsPlayerDidCallOpenRaise;
			model.IsPlayerDidOpenRaise = IsPlayerDidOpenRaise;
			model.IsZoom = IsZoom;
			model.PlayersLeftRange = PlayersLeftInHandRange.GetModel();
			model.ShowOnFlop = ShowOnFlop;
			model.ShowOnPreflop = ShowOnPreflop;
			model.ShowOnTurn = ShowOnTurn;
			model.ShowOnRiver = ShowOnRiver;
			model.IsIgnored = IsIgnored;
			// Both unit fields are reset to unbounded first. The edited range then goes only into
			// the field for the chosen unit, and only if it is bounded. For example, 10..20 with
			// the BB flag off gives M = 10..20 and BB = ZeroToInf. An unbounded range leaves both
			// fields unbounded, and SetModel then reloads it as BB.
			model.InitialStacksizeInBBRange = Range.ZeroToInf;
			model.InitialStacksizeInMRange = Range.ZeroToInf;
			if (!StacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				// Only the BB flag is read. Whenever it is false the range is saved as M, whatever
				// the M flag says.
				if (IsStacksizeInBB)
				{
					model.InitialStacksizeInBBRange = StacksizeRange.GetModel();
				}
				else
				{
					model.InitialStacksizeInMRange = StacksizeRange.GetModel();
				}
			}
			// The hero's stack is split by unit the same way.
			model.HerosInitialStacksizeInBBRange = Range.ZeroToInf;
			model.HerosInitialStacksizeInMRange = Range.ZeroToInf;
			if (!HerosStacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsHerosStacksizeInBB)
				{
					model.HerosInitialStacksizeInBBRange = HerosStacksizeRange.GetModel();
				}
				else
				{
					model.HerosInitialStacksizeInMRange = HerosStacksizeRange.GetModel();
				}
			}
			// The effective stack against the hero is split by unit the same way.
			model.EffInitialStackVsHeroInBB = Range.ZeroToInf;
			model.EffInitialStackVsHeroInM = Range.ZeroToInf;
			if (!EffStackVsHeroRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsEffStackVsHeroInBB)
				{
					model.EffInitialStackVsHeroInBB = EffStackVsHeroRange.GetModel();
				}
				else
				{
					model.EffInitialStackVsHeroInM = EffStackVsHeroRange.GetModel();
				}
			}
			// The effective initial stack is split by unit the same way.
			model.EffInitialStacksizeInBBRange = Range.ZeroToInf;
			model.EffInitialStacksizeInMRange = Range.ZeroToInf;
			if (!EffStacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsInitialEffStacksizeInBB)
				{
					model.EffInitialStacksizeInBBRange = EffStacksizeRange.GetModel();
				}
				else
				{
					model.EffInitialStacksizeInMRange = EffStacksizeRange.GetModel();
				}
			}
			// The effective stack among the next players is split by unit the same way.
			model.EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf;
			model.EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;
			if (!EffStackAmongNextPlayersRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsEffStackAmongNextPlayersInBB)
				{
					model.EffInitialStackAmongNextPlayersInBB = EffStackAmongNextPlayersRange.GetModel();
				}
				else
				{
					model.EffInitialStackAmongNextPlayersInM = EffStackAmongNextPlayersRange.GetModel();
				}
			}
			// The first-action ranges are saved as they are, together with their explicit unit
			// flag, and are not reset to unbounded.
			model.EffStackOnFirstActionRange = EffStackOnFirstActionRange.GetModel();
			model.IsEffStackOnFirstActionInBB = IsEffStackOnFirstActionInBB;
			model.EffStackOnFirstActionAmongVpipedRange = EffStackOnFirstActionAmongVpipedRange.GetModel();
			model.IsEffStackOnFirstActionAmongVpipedInBB = IsEffStackOnFirstActionAmongVpipedInBB;
			model.Opportunities = OpportunitiesRange.GetModel();
			// A default id means no filter is selected. The "set manually" flag follows from that,
			// and SetModel needs it in order to preselect the filter again.
			model.OpportuniesFilterId = OpportunitiesFilterDialog.GetId();
			model.IsOpportunityFilterIdSetManually = model.OpportuniesFilterId != default;
			// The room fields change only when the dialog reports that its selection changed.
			// Otherwise the model keeps its previous inclusion and exclusion lists.
			if (RoomsDialog.WasSelectionChanged)
			{
				var rooms = RoomsDialog.GetModel();
				// Selecting every room or no rooms clears both lists, so an empty selection is
				// stored the same way as selecting all rooms.
				if (rooms.Count == RoomsHelper.RoomsCount || rooms.Count == default)
				{
					model.IncludingRooms = null;
					model.ExcludingRooms = null;
				}
				else if (rooms.Count < RoomsHelper.RoomsCount / 2)
				{
					model.ExcludingRooms = null;
					model.IncludingRooms = rooms.ToList();
				}
				else
				{
					model.IncludingRooms = default;
					model.ExcludingRooms = RoomsHelper.AllRooms.Except(rooms).ToList();
				}
			}
			model.PlayerPostedStraddle = PlayerPostedStraddle;
			model.HeroPostedStraddle = HeroPostedStraddle;
			model.HandHasStraddle = HandHasStraddle;
			model.PlayerNotPostedStraddle = PlayerNotPostedStraddle;
			model.HeroNotPostedStraddle = HeroNotPostedStraddle;
			model.HandHasNotStraddle = HandHasNotStraddle;
			var hotKeyCombo = HotKey.GetModel();
			// The property pattern is false for both a null combo and an empty combo, so either
			// one is saved as null.
			model.HotKeyCombo = hotKeyCombo is { IsEmpty: false } ? hotKeyCombo : null;
			model.RollbackOnHotKeyReleased = HideIfHotKeyIsReleased;
			model.HideOnHotKeyPressed = HideIfHotKeyPressed;
			// The game flags are checked in this order and the first one that is set wins. With
			// none set, the model's game becomes null.
			if (IsOmaha)
			{
				model.PokerGame = PokerGames.Omaha;
			}
			else if (IsHoldem)
			{
				model.PokerGame = PokerGames.Holdem;
			}
			else if (IsShortDeck)
			{
				model.PokerGame = PokerGames.ShortDeck;
			}
			else if (IsShortDeckSbt)
			{
				model.PokerGame = PokerGames.ShortDeckSbt;
			}
			else if (IsOmahaFive)
			{
				model.PokerGame = PokerGames.OmahaFive;
			}
			else
			{
				model.PokerGame = null;
			}
			return model;
		}

		private RangeViewModel playersInHandRange;
		public RangeViewModel PlayersInHandRange { get => playersInHandRange; set { playersInHandRange = value; RaisePropertyChanged(); } }

		private RangeViewModel bigBlindRange;
		public RangeViewModel BigBlindRange { get => bigBlindRange; set { bigBlindRange = value; RaisePropertyChanged(); } }

		private RangeViewModel anteRange;
		public RangeViewModel AnteRange { get => anteRange; set { anteRange = value; RaisePropertyChanged(); } }

		private RangeViewModel stacksizeRange;
		public RangeViewModel StacksizeRange { get => stacksizeRange; set { stacksizeRange = value; RaisePropertyChanged(); } }

		private bool isStacksizeInM;
		public bool IsStacksizeInM { get => isStacksizeInM; set { isStacksizeInM = value; RaisePropertyChanged(); } }

		private bool isStacksizeInBB;
		public bool IsStacksizeInBB { get => isStacksizeInBB; set { isStacksizeInBB = value; RaisePropertyChanged(); } }

		private RangeViewModel effStacksizeRange;
		public RangeViewModel EffStacksizeRange { get => effStacksizeRange; set { effStacksizeRange = value; RaisePropertyChanged(); } }

		private bool isInitialEffStacksizeInM;
		public bool IsInitialEffStacksizeInM { get => isInitialEffStacksizeInM; set { isInitialEffStacksizeInM = value; RaisePropertyChanged(); } }

		private bool isInitialEffStacksizeInBB;
		public bool IsInitialEffStacksizeInBB { get => isInitialEffStacksizeInBB; set { isInitialEffStacksizeInBB = value; RaisePropertyChanged(); } }

		private RangeViewModel herosStacksizeRange;
		public RangeViewModel HerosStacksizeRange { get => herosStacksizeRange; set { herosStacksizeRange = value; RaisePropertyChanged(); } }
		
		private bool isHerosStacksizeInBB;
		public bool IsHerosStacksizeInBB { get => isHerosStacksizeInBB; set { isHerosStacksizeInBB = value; RaisePropertyChanged(); } }

		private bool isHerosStacksizeInM;
		public bool IsHerosStacksizeInM { get => isHerosStacksizeInM; set { isHerosStacksizeInM = value; RaisePropertyChanged(); } }

		private RangeViewModel effStackVsHeroRange;
		public RangeViewModel EffStackVsHeroRange { get => effStackVsHeroRange; set { effStackVsHeroRange = value; RaisePropertyChanged(); } }

		private RangeViewModel effStackAmongNextPlayersRange;
		public RangeViewModel EffStackAmongNextPlayersRange { get => effStackAmongNextPlayersRange; set { effStackAmongNextPlayersRange = value; RaisePropertyChanged(); } }
		
		private bool isEffStackAmongNextPlayersInBB;
		public bool IsEffStackAmongNextPlayersInBB { get => isEffStackAmongNextPlayersInBB; set { isEffStackAmongNextPlayersInBB = value; RaisePropertyChanged(); } }

		private bool isEffStackAmongNextPlayersInM;
		public bool IsEffStackAmongNextPlayersInM { get => isEffStackAmongNextPlayersInM; set { isEffStackAmongNextPlayersInM = value; RaisePropertyChanged(); } }

		private bool isEffStackVsHeroInBB;
		public bool IsEffStackVsHeroInBB { get => isEffStackVsHeroInBB; set { isEffStackVsHeroInBB = value; RaisePropertyChanged(); } }

		private bool isEffStackVsHeroInM;
		public bool IsEffStackVsHeroInM { get => isEffStackVsHeroInM; set { isEffStackVsHeroInM = value; RaisePropertyChanged(); } }

		private RangeViewModel handsRange;
		public RangeViewModel HandsRange { get => handsRange; set { handsRange = value; RaisePropertyChanged(); } }

		private bool considerStacksizeInTheEndOfLastHand;
		public bool ConsiderStacksizeInTheEndOfLastHand { get => considerStacksizeInTheEndOfLastHand; set { considerStacksizeInTheEndOfLastHand = value; RaisePropertyChanged(); } }

		private PositionsDialogViewModel playersPositions;
		public PositionsDialogViewModel PlayersPositions { get => playersPositions; set { playersPositions = value; RaisePropertyChanged(); } }

		private PositionsDialogViewModel herosPositions;
		public PositionsDialogViewModel HerosPositions { get => herosPositions; set { herosPositions = value; RaisePropertyChanged(); } }

		private ListViewModel<Filter, MultiEntityViewModel<Filter>> includingFilters;
		public ListViewModel<Filter, MultiEntityViewModel<Filter>> IncludingFilters { get => includingFilters; set { includingFilters = value; RaisePropertyChanged(); } }

		private ListViewModel<Filter, MultiEntityViewModel<Filter>> excludingFilters;
		public ListViewModel<Filter, MultiEntityViewModel<Filter>> ExcludingFilters { get => excludingFilters; set { excludingFilters = value; RaisePropertyChanged(); } }

		private bool isIncludingFiltersOr;
		public bool IsIncludingFiltersOr { get => isIncludingFiltersOr; set { isIncludingFiltersOr = value; RaisePropertyChanged(); } }

		private bool isExcludingFiltersOr;
		public bool IsExcludingFiltersOr { get => isExcludingFiltersOr; set { isExcludingFiltersOr = value; RaisePropertyChanged(); } }

		private bool isInPositionToHeroOnPostflop;
		/// <summary>
		/// Recomputes the "doesn't matter" flag before announcing this change, so both values are
		/// consistent when listeners react.
		/// </summary>
		public bool IsInPositionToHeroOnPostflop
		{
			get => isInPositionToHeroOnPostflop;
			set
			{
				isInPositionToHeroOnPostflop = value; 
				UpdatePositionPostflop();
				RaisePropertyChanged();
			}
		}

		private bool isOutOfPositionToHeroOnPostflop;
		public bool IsOutOfPositionToHeroOnPostflop
		{
			get => isOutOfPositionToHeroOnPostflop;
			set
			{
				isOutOfPositionToHeroOnPostflop = value; 
				UpdatePositionPostflop();
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Starts as true because neither the in-position nor the out-of-position flag starts set.
		/// UpdatePositionPostflop keeps it equal to the negation of their OR.
		/// </summary>
		private bool isPositionPostlopDoesntMatter = true;
		public bool IsPositionPostlopDoesntMatter
		{
			get => isPositionPostlopDoesntMatter; 
			set
			{
				isPositionPostlopDoesntMatter = value;
				RaisePropertyChanged();
			}
		}

		private bool isActsOnPreflopBeforeHero;
		/// <summary>
		/// Both preflop setters recompute IsActsOnPreflopDoesntMatter before raising their own
		/// change.
		/// </summary>
		public bool IsActsOnPreflopBeforeHero { get => isActsOnPreflopBeforeHero; set { isActsOnPreflopBeforeHero = value; UpdateActsOnPreflopMenu(); RaisePropertyChanged(); } }

		private bool isActsOnPreflopAfterHero;
		public bool IsActsOnPreflopAfterHero { get => isActsOnPreflopAfterHero; set { isActsOnPreflopAfterHero = value; UpdateActsOnPreflopMenu(); RaisePropertyChanged(); } }

		/// <summary>
		/// Starts as true because neither preflop flag starts set.
		/// </summary>
		private bool isActsOnPreflopDoesntMatter = true;
		public bool IsActsOnPreflopDoesntMatter
		{
			get => isActsOnPreflopDoesntMatter;
			set { isActsOnPreflopDoesntMatter = value; RaisePropertyChanged(); }
		}
		
		private bool isReg;
		public bool IsReg { get => isReg; set { isReg = value; RaisePropertyChanged(); } }

		private bool isFish;
		public bool IsFish { get => isFish; set { isFish = value; RaisePropertyChanged(); } }

		private bool isZoom;
		public bool IsZoom { get => isZoom; set { isZoom = value; RaisePropertyChanged(); } }

		private bool isNotPacific;
		public bool IsNotPacific { get => isNotPacific; set { isNotPacific = value; RaisePropertyChanged(); } }

		private RangeViewModel chipsumRange;
		public RangeViewModel ChipsumRange { get => chipsumRange; set { chipsumRange = value; RaisePropertyChanged(); } }

		private bool showOnPreflop;
		/// <summary>
		/// Each street setter raises its own change and then recomputes IsAllStreetsSelected.
		/// </summary>
		public bool ShowOnPreflop { get => showOnPreflop; set { showOnPreflop = value; RaisePropertyChanged(); UpdateIsAllStreetsSelected(); } }

		private bool showOnFlop;
		public bool ShowOnFlop { get => showOnFlop; set { showOnFlop = value; RaisePropertyChanged(); UpdateIsAllStreetsSelected(); } }

		private bool showOnTurn;
		public bool ShowOnTurn { get => showOnTurn; set { showOnTurn = value; RaisePropertyChanged(); UpdateIsAllStreetsSelected(); } }

		private bool showOnRiver;
		public bool ShowOnRiver { get => showOnRiver; set { showOnRiver = value; RaisePropertyChanged(); UpdateIsAllStreetsSelected(); } }

		private RangeViewModel playersLeftInHandRange;
		public RangeViewModel PlayersLeftInHandRange { get => playersLeftInHandRange; set { playersLeftInHandRange = value; RaisePropertyChanged(); } }

		private bool hideIfPlayerFolded;
		public bool HideIfPlayerFolded { get => hideIfPlayerFolded; set { hideIfPlayerFolded = value; RaisePropertyChanged(); } }

		private RangeViewModel effStackOnFirstActionRange;
		public RangeViewModel EffStackOnFirstActionRange { get => effStackOnFirstActionRange; set { effStackOnFirstActionRange = value; RaisePropertyChanged(); } }

		private bool isEffStackOnFirstActionInBB;
		public bool IsEffStackOnFirstActionInBB { get => isEffStackOnFirstActionInBB; set { isEffStackOnFirstActionInBB = value; RaisePropertyChanged(); } }

		private bool isEffStackOnFirstActionInM;
		public bool IsEffStackOnFirstActionInM { get => isEffStackOnFirstActionInM; set { isEffStackOnFirstActionInM = value; RaisePropertyChanged(); } }

		private RangeViewModel effStackOnFirstActionAmongVpipedRange;
		public RangeViewModel EffStackOnFirstActionAmongVpipedRange
		{
			get => effStackOnFirstActionAmongVpipedRange;
			set { effStackOnFirstActionAmongVpipedRange = value; RaisePropertyChanged(); }
		}

		private bool isEffStackOnFirstActionAmongVpipedInBB;
		public bool IsEffStackOnFirstActionAmongVpipedInBB { get => isEffStackOnFirstActionAmongVpipedInBB; set { isEffStackOnFirstActionAmongVpipedInBB = value; RaisePropertyChanged(); } }
		
		private bool isEffStackOnFirstActionAmongVpipedInM;
		public bool IsEffStackOnFirstActionAmongVpipedInM { get => isEffStackOnFirstActionAmongVpipedInM; set { isEffStackOnFirstActionAmongVpipedInM = value; RaisePropertyChanged(); } }

		private bool isPlayerDidOpenRaise;
		public bool IsPlayerDidOpenRaise { get => isPlayerDidOpenRaise; set { isPlayerDidOpenRaise = value; RaisePropertyChanged(); } }

		private bool isPlayerDid3bet;
		public bool IsPlayerDid3bet { get => isPlayerDid3bet; set { isPlayerDid3bet = value; RaisePropertyChanged(); } }

		private bool isPlayerDidCall3bet;
		public bool IsPlayerDidCall3bet { get => isPlayerDidCall3bet; set { isPlayerDidCall3bet = value; RaisePropertyChanged(); } }

		private bool isPlayerDidCallOpenRaise;
		public bool IsPlayerDidCallOpenRaise { get => isPlayerDidCallOpenRaise; set { isPlayerDidCallOpenRaise = value; RaisePropertyChanged(); } }

		private bool isHuOnFlop;
		public bool IsHuOnFlop { get => isHuOnFlop; set { isHuOnFlop = value; RaisePropertyChanged(); } }
		
		/// <summary>
		/// Derived from the four street flags. Setting it directly only stores the value and does
		/// not change any street.
		/// </summary>
		private bool isAllStreetsSelected = false;
		public bool IsAllStreetsSelected { get => isAllStreetsSelected; set { isAllStreetsSelected = value; RaisePropertyChanged(); } }

		private bool isIgnored;
		public bool IsIgnored { get => isIgnored; set { isIgnored = value; RaisePropertyChanged(); } }

		private RangeViewModel opportunitiesRange;
		public RangeViewModel OpportunitiesRange { get => opportunitiesRange; set { opportunitiesRange = value; RaisePropertyChanged(); } }

		private SelectableMultiEntityViewModel<Filter> opportunitiesFilterDialog;
		public SelectableMultiEntityViewModel<Filter> OpportunitiesFilterDialog { get => opportunitiesFilterDialog; set { opportunitiesFilterDialog = value; RaisePropertyChanged(); } }
		
		private RoomsDialogViewModel roomsDialog;
		public RoomsDialogViewModel RoomsDialog { get => roomsDialog; set { roomsDialog = value; RaisePropertyChanged(); } }

		private bool playerPostedStraddle;
		public bool PlayerPostedStraddle { get => playerPostedStraddle; set { playerPostedStraddle = value; RaisePropertyChanged(); } }
		
		private bool heroPostedStraddle;
		public bool HeroPostedStraddle { get => heroPostedStraddle; set { heroPostedStraddle = value; RaisePropertyChanged(); } }

		private bool handHasStraddle;
		public bool HandHasStraddle { get => handHasStraddle; set { handHasStraddle = value; RaisePropertyChanged(); } }

		private bool playerNotPostedStraddle;
		public bool PlayerNotPostedStraddle { get => playerNotPostedStraddle; set { playerNotPostedStraddle = value; RaisePropertyChanged(); } }

		private bool heroNotPostedStraddle;
		public bool HeroNotPostedStraddle { get => heroNotPostedStraddle; set { heroNotPostedStraddle = value; RaisePropertyChanged(); } }

		private bool handHasNotStraddle;
		public bool HandHasNotStraddle { get => handHasNotStraddle; set { handHasNotStraddle = value; RaisePropertyChanged(); } }

		private bool isOmaha;
		public bool IsOmaha { get => isOmaha; set { isOmaha = value; RaisePropertyChanged(); } }
		private bool isHoldem;
		public bool IsHoldem { get => isHoldem; set { isHoldem = value; RaisePropertyChanged(); } }

		private bool hideIfHotKeyIsReleased;
		public bool HideIfHotKeyIsReleased { get => hideIfHotKeyIsReleased; set { hideIfHotKeyIsReleased = value; RaisePropertyChanged(); } }
		private bool hideIfHotKeyPressed;
		public bool HideIfHotKeyPressed { get => hideIfHotKeyPressed; set { hideIfHotKeyPressed = value; RaisePropertyChanged(); } }

		private Common.Controls.CustomControls.HotKeyInput.HotKeyInputViewModel hotKey;
		public Common.Controls.CustomControls.HotKeyInput.HotKeyInputViewModel HotKey { get => hotKey; set { hotKey = value; RaisePropertyChanged(); } }

		private bool isShortDeck;
		public bool IsShortDeck { get => isShortDeck; set { isShortDeck = value; RaisePropertyChanged(); } }
		
		private bool isShortDeckSbt;
		public bool IsShortDeckSbt { get => isShortDeckSbt; set { isShortDeckSbt = value; RaisePropertyChanged(); } }

		private bool isOmahaFive;
		public bool IsOmahaFive { get => isOmahaFive; set { isOmahaFive = value; RaisePropertyChanged(); } }

		/// <summary>
		/// Assigns only when the result differs, which avoids an extra PropertyChanged and
		/// therefore an extra Changed.
		/// </summary>
		private void UpdateIsAllStreetsSelected()
		{
			var newValue = ShowOnPreflop && ShowOnTurn && ShowOnFlop && ShowOnRiver;
			if (isAllStreetsSelected != newValue)
			{
				IsAllStreetsSelected = newValue;
			}
		}

		/// <summary>
		/// Ignores the sender and the property name, so any change, whether on this object or a
		/// subscribed child, is reported as a plain Changed.
		/// </summary>
		private void DisplayOptionsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Changed();
		}

		/// <summary>
		/// Keeps "doesn't matter" equal to the negation of (after || before) by flipping it
		/// whenever the two are equal. For example, after = true with "doesn't matter" = true are
		/// equal, so it becomes false. Clearing both flags makes the equal false values flip it
		/// back to true.
		/// </summary>
		private void UpdateActsOnPreflopMenu()
		{
			if ((IsActsOnPreflopAfterHero || IsActsOnPreflopBeforeHero) == IsActsOnPreflopDoesntMatter)
			{
				IsActsOnPreflopDoesntMatter = !IsActsOnPreflopDoesntMatter;
			}
		}
		
		/// <summary>
		/// Applies the same flipping rule to the postflop flags. The flip goes through the
		/// property, so it also raises PropertyChanged.
		/// </summary>
		private void UpdatePositionPostflop()
		{
			if ((IsInPositionToHeroOnPostflop || IsOutOfPositionToHeroOnPostflop) == IsPositionPostlopDoesntMatter)
			{
				IsPositionPostlopDoesntMatter = !IsPositionPostlopDoesntMatter;
			}
		}

		/// <summary>
		/// Collection changes on the including filter list are forwarded as Changed.
		/// </summary>
		private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Changed();
		}

		/// <summary>
		/// Collection changes on the excluding filter list are forwarded as Changed.
		/// </summary>
		private void Items_CollectionChanged1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Changed();
		}

		/// <summary>
		/// Forwards any hot-key view model property change as Changed.
		/// </summary>
		private void HotKey_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Changed();

		}
	}
}
