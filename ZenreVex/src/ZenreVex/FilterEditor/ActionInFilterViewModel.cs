/*
 * Edits one ActionInFilter by turning its Pars dictionary, keyed by ActionParameters, into bool
 * flags and RangeViewModel instances, and turning them back again. SetModel reads the model into
 * properties while _noModelChange is set, and then computes IsDefault once. GetModel clears Pars
 * and refills it through AddBoolToCriterias and AddRangeToModel, which share the _parsToFill
 * field. Each change to this object's properties, to a range, to Positions or to the StatRanges
 * list calls UpdateIsDefault, which rebuilds a model and stores whether it IsDefault. A change in
 * IsSelected is also published through EventAggregator.
 */
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZenreVex.FilterEditor
{
	public class ActionInFilterViewModel : ViewModelBase<ActionInFilter>, ISelectable
	{
		/// <summary>
		/// While true, UpdateIsDefault does nothing. SetModel sets it for the whole time it assigns
		/// properties one by one, so no half-filled model is checked after each step.
		/// </summary>
		private bool _noModelChange;

		/// <summary>
		/// Points at the Pars dictionary of the model that GetModel is writing. AddRangeToModel and
		/// AddBoolToCriterias add to it, so they only work once GetModel has assigned it. Before
		/// the first GetModel call it is null.
		/// </summary>
		private System.Collections.Generic.Dictionary<ActionParameters, double> _parsToFill;

		/// <summary>
		/// Set only by SetModel from the model's Type and IsPlayersAction. GetModel turns it back
		/// into an ActionType.
		/// </summary>
		private FilterActionTypes _filterActionType;

		private bool _isHerosAction;

		private bool _isSelected;

		private bool _isDefault;

		private PositionsDialogViewModel _positions;

		private bool _isStatRangesAppliedToLeftVillains;

		private ListViewModel<FilterStatRange, FilterStatRangeViewModel> _statRanges;

		private bool _isFirstNonFoldActionOnStreet;

		private bool _isLastNonFoldActionOnStreet;

		private bool _isFirstPlayersActionOnStreet;

		private bool _isLastPlayersActionOnStreet;

		private bool _isInPositionToEveryone;

		private bool _isOutOfPositionToEveryone;

		/// <summary>
		/// This flag and _isStacksizeInM choose which pair of Pars keys StacksizeRange is read from
		/// and written to. SetModel always leaves exactly one of them true.
		/// </summary>
		private bool _isStacksizeInBB;

		private bool _isStacksizeInM;

		private RangeViewModel _stacksizeRange;

		private RangeViewModel _stacksizeToInitialPotRange;

		private bool _isEffStacksizeInBB;

		private bool _isEffStacksizeInM;

		private RangeViewModel _effStacksizeRange;

		private bool _isEffStacksizeAmongVpipedInBB;

		private bool _isEffStacksizeAmongVpipedInM;

		private RangeViewModel _effStacksizeAmonthVpipedRange;

		private RangeViewModel _effStacksizeToPotRange;

		private RangeViewModel _effStacksizeToPrevVillActionRange;

		private RangeViewModel _effStacksizeToInitialPotRange;

		private bool _isBetSizeInBB;

		private bool _isBetSizeInM;

		private RangeViewModel _betSizeRange;

		private RangeViewModel _betSizeToPotRange;

		private RangeViewModel _betSizeToInitialPotOnStreetRange;

		private RangeViewModel _betSizeToPrevVillActionRange;

		private RangeViewModel _betSizeToEffStackRange;

		private bool _excludeAllIn;

		private bool _onlyAllin;

		private bool _isHero;

		private bool _isNotHero;

		private bool _isHeroInHand;

		private bool _isReg;

		private bool _isFish;

		private bool _isFishOrAtLeastOneRegLeft;

		private RangeViewModel _potBeforeActionRange;

		private int _playerId;

		private bool _isFirstRaiseOnStreet;

		private bool _isInPositionToPlayersVpiped;

		private bool _isOutOfPositionToPlayersVpiped;

		/// <summary>
		/// SetModel fills this with the fixed ids 0 to 5. It is never read back into the model.
		/// </summary>
		private List<int> _availablePlayerIds;

		private RangeViewModel _playersLeftInHand;

		private bool _postedStraddle;

		private bool _notPostedStraddle;

		private bool _isLimp;

		private bool _isNotLimp;

		private bool _isCall;

		/// <summary>
		/// Its setter raises no PropertyChanged, so changing it does not trigger UpdateIsDefault
		/// through PropertyChangedEventHandler.
		/// </summary>
		public FilterActionTypes FilterActionType
		{
			get
			{
				return _filterActionType;
			}
			set
			{
				_filterActionType = value;
			}
		}

		/// <summary>
		/// Its setter raises no PropertyChanged either. The value is still written to
		/// IsPlayersAction on the next GetModel.
		/// </summary>
		public bool IsHerosAction
		{
			get
			{
				return _isHerosAction;
			}
			set
			{
				_isHerosAction = value;
			}
		}

		/// <summary>
		/// PropertyChanged is raised on every set, but an event is published only when the value
		/// really changes. Setting true twice publishes ActionInFilterSelected once.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				bool flag = _isSelected != value;
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
				if (flag)
				{
					if (value)
					{
						EventAggregator.GetEvent<ActionInFilterSelected>().Publish(this);
					}
					else if (!value)
					{
						EventAggregator.GetEvent<ActionInFilterUnselected>().Publish(this);
					}
				}
			}
		}

		/// <summary>
		/// Written by UpdateIsDefault. Setting it raises PropertyChanged, which reaches
		/// UpdateIsDefault again through PropertyChangedEventHandler. That second pass finds the
		/// stored value equal to the new result and stops.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				_isDefault = value;
				RaisePropertyChanged("IsDefault");
			}
		}

		/// <summary>
		/// SetModel replaces this and hooks the new dialog's PropertyChanged to UpdateIsDefault.
		/// Assigning a dialog from outside adds no such hook.
		/// </summary>
		public PositionsDialogViewModel Positions
		{
			get
			{
				return _positions;
			}
			set
			{
				_positions = value;
				RaisePropertyChanged("Positions");
			}
		}

		public bool IsStatRangesAppliedToLeftVillains
		{
			get
			{
				return _isStatRangesAppliedToLeftVillains;
			}
			set
			{
				_isStatRangesAppliedToLeftVillains = value;
				RaisePropertyChanged("IsStatRangesAppliedToLeftVillains");
			}
		}

		public ListViewModel<FilterStatRange, FilterStatRangeViewModel> StatRanges
		{
			get
			{
				return _statRanges;
			}
			set
			{
				_statRanges = value;
				RaisePropertyChanged("StatRanges");
			}
		}

		public bool IsFirstNonFoldActionOnStreet
		{
			get
			{
				return _isFirstNonFoldActionOnStreet;
			}
			set
			{
				_isFirstNonFoldActionOnStreet = value;
				RaisePropertyChanged("IsFirstNonFoldActionOnStreet");
			}
		}

		public bool IsLastNonFoldActionOnStreet
		{
			get
			{
				return _isLastNonFoldActionOnStreet;
			}
			set
			{
				_isLastNonFoldActionOnStreet = value;
				RaisePropertyChanged("IsLastNonFoldActionOnStreet");
			}
		}

		public bool IsFirstPlayersActionOnStreet
		{
			get
			{
				return _isFirstPlayersActionOnStreet;
			}
			set
			{
				_isFirstPlayersActionOnStreet = value;
				RaisePropertyChanged("IsFirstPlayersActionOnStreet");
			}
		}

		public bool IsLastPlayersActionOnStreet
		{
			get
			{
				return _isLastPlayersActionOnStreet;
			}
			set
			{
				_isLastPlayersActionOnStreet = value;
				RaisePropertyChanged("IsLastPlayersActionOnStreet");
			}
		}

		public bool IsInPositionToEveryone
		{
			get
			{
				return _isInPositionToEveryone;
			}
			set
			{
				_isInPositionToEveryone = value;
				RaisePropertyChanged("IsInPositionToEveryone");
			}
		}

		public bool IsOutOfPositionToEveryone
		{
			get
			{
				return _isOutOfPositionToEveryone;
			}
			set
			{
				_isOutOfPositionToEveryone = value;
				RaisePropertyChanged("IsOutOfPositionToEveryone");
			}
		}

		/// <summary>
		/// Switching the unit does not convert StacksizeRange's numbers. It only changes which key
		/// pair GetModel writes them under.
		/// </summary>
		public bool IsStacksizeInBB
		{
			get
			{
				return _isStacksizeInBB;
			}
			set
			{
				_isStacksizeInBB = value;
				RaisePropertyChanged("IsStacksizeInBB");
			}
		}

		public bool IsStacksizeInM
		{
			get
			{
				return _isStacksizeInM;
			}
			set
			{
				_isStacksizeInM = value;
				RaisePropertyChanged("IsStacksizeInM");
			}
		}

		public RangeViewModel StacksizeRange
		{
			get
			{
				return _stacksizeRange;
			}
			set
			{
				_stacksizeRange = value;
				RaisePropertyChanged("StacksizeRange");
			}
		}

		public RangeViewModel StacksizeToInitialPotRange
		{
			get
			{
				return _stacksizeToInitialPotRange;
			}
			set
			{
				_stacksizeToInitialPotRange = value;
				RaisePropertyChanged("StacksizeToInitialPotRange");
			}
		}

		public bool IsEffStacksizeInBB
		{
			get
			{
				return _isEffStacksizeInBB;
			}
			set
			{
				_isEffStacksizeInBB = value;
				RaisePropertyChanged("IsEffStacksizeInBB");
			}
		}

		public bool IsEffStacksizeInM
		{
			get
			{
				return _isEffStacksizeInM;
			}
			set
			{
				_isEffStacksizeInM = value;
				RaisePropertyChanged("IsEffStacksizeInM");
			}
		}

		public RangeViewModel EffStacksizeRange
		{
			get
			{
				return _effStacksizeRange;
			}
			set
			{
				_effStacksizeRange = value;
				RaisePropertyChanged("EffStacksizeRange");
			}
		}

		public bool IsEffStacksizeAmongVpipedInBB
		{
			get
			{
				return _isEffStacksizeAmongVpipedInBB;
			}
			set
			{
				_isEffStacksizeAmongVpipedInBB = value;
				RaisePropertyChanged("IsEffStacksizeAmongVpipedInBB");
			}
		}

		public bool IsEffStacksizeAmongVpipedInM
		{
			get
			{
				return _isEffStacksizeAmongVpipedInM;
			}
			set
			{
				_isEffStacksizeAmongVpipedInM = value;
				RaisePropertyChanged("IsEffStacksizeAmongVpipedInM");
			}
		}

		/// <summary>
		/// Read from and written to the EffStacksizeAmongVpiped keys in BB or in M, chosen by
		/// IsEffStacksizeAmongVpipedInBB.
		/// </summary>
		public RangeViewModel EffStacksizeAmonthVpipedRange
		{
			get
			{
				return _effStacksizeAmonthVpipedRange;
			}
			set
			{
				_effStacksizeAmonthVpipedRange = value;
				RaisePropertyChanged("EffStacksizeAmonthVpipedRange");
			}
		}

		public RangeViewModel EffStacksizeToPotRange
		{
			get
			{
				return _effStacksizeToPotRange;
			}
			set
			{
				_effStacksizeToPotRange = value;
				RaisePropertyChanged("EffStacksizeToPotRange");
			}
		}

		public RangeViewModel EffStacksizeToPrevVillActionRange
		{
			get
			{
				return _effStacksizeToPrevVillActionRange;
			}
			set
			{
				_effStacksizeToPrevVillActionRange = value;
				RaisePropertyChanged("EffStacksizeToPrevVillActionRange");
			}
		}

		public RangeViewModel EffStacksizeToInitialPotRange
		{
			get
			{
				return _effStacksizeToInitialPotRange;
			}
			set
			{
				_effStacksizeToInitialPotRange = value;
				RaisePropertyChanged("EffStacksizeToInitialPotRange");
			}
		}

		public bool IsBetSizeInBB
		{
			get
			{
				return _isBetSizeInBB;
			}
			set
			{
				_isBetSizeInBB = value;
				RaisePropertyChanged("IsBetSizeInBB");
			}
		}

		public bool IsBetSizeInM
		{
			get
			{
				return _isBetSizeInM;
			}
			set
			{
				_isBetSizeInM = value;
				RaisePropertyChanged("IsBetSizeInM");
			}
		}

		public RangeViewModel BetSizeRange
		{
			get
			{
				return _betSizeRange;
			}
			set
			{
				_betSizeRange = value;
				RaisePropertyChanged("BetSizeRange");
			}
		}

		public RangeViewModel BetSizeToPotRange
		{
			get
			{
				return _betSizeToPotRange;
			}
			set
			{
				_betSizeToPotRange = value;
				RaisePropertyChanged("BetSizeToPotRange");
			}
		}

		public RangeViewModel BetSizeToInitialPotOnStreetRange
		{
			get
			{
				return _betSizeToInitialPotOnStreetRange;
			}
			set
			{
				_betSizeToInitialPotOnStreetRange = value;
				RaisePropertyChanged("BetSizeToInitialPotOnStreetRange");
			}
		}

		public RangeViewModel BetSizeToPrevVillActionRange
		{
			get
			{
				return _betSizeToPrevVillActionRange;
			}
			set
			{
				_betSizeToPrevVillActionRange = value;
				RaisePropertyChanged("BetSizeToPrevVillActionRange");
			}
		}

		/// <summary>
		/// SetModel builds this with a default of 0 to 1 and turns off right infinity, unlike most
		/// ranges, which default to Range.ZeroToInfInstance.
		/// </summary>
		public RangeViewModel BetSizeToEffStackRange
		{
			get
			{
				return _betSizeToEffStackRange;
			}
			set
			{
				_betSizeToEffStackRange = value;
				RaisePropertyChanged("BetSizeToEffStackRange");
			}
		}

		public bool ExcludeAllIn
		{
			get
			{
				return _excludeAllIn;
			}
			set
			{
				_excludeAllIn = value;
				RaisePropertyChanged("ExcludeAllIn");
			}
		}

		public bool OnlyAllin
		{
			get
			{
				return _onlyAllin;
			}
			set
			{
				_onlyAllin = value;
				RaisePropertyChanged("OnlyAllin");
			}
		}

		public bool IsHero
		{
			get
			{
				return _isHero;
			}
			set
			{
				_isHero = value;
				RaisePropertyChanged("IsHero");
			}
		}

		public bool IsNotHero
		{
			get
			{
				return _isNotHero;
			}
			set
			{
				_isNotHero = value;
				RaisePropertyChanged("IsNotHero");
			}
		}

		public bool IsHeroInHand
		{
			get
			{
				return _isHeroInHand;
			}
			set
			{
				_isHeroInHand = value;
				RaisePropertyChanged("IsHeroInHand");
			}
		}

		public bool IsReg
		{
			get
			{
				return _isReg;
			}
			set
			{
				_isReg = value;
				RaisePropertyChanged("IsReg");
			}
		}

		public bool IsFish
		{
			get
			{
				return _isFish;
			}
			set
			{
				_isFish = value;
				RaisePropertyChanged("IsFish");
			}
		}

		public bool IsFishOrAtLeastOneRegLeft
		{
			get
			{
				return _isFishOrAtLeastOneRegLeft;
			}
			set
			{
				_isFishOrAtLeastOneRegLeft = value;
				RaisePropertyChanged("IsFishOrAtLeastOneRegLeft");
			}
		}

		public RangeViewModel PotBeforeActionRange
		{
			get
			{
				return _potBeforeActionRange;
			}
			set
			{
				_potBeforeActionRange = value;
				RaisePropertyChanged("PotBeforeActionRange");
			}
		}

		public int PlayerId
		{
			get
			{
				return _playerId;
			}
			set
			{
				_playerId = value;
				RaisePropertyChanged("PlayerId");
			}
		}

		public bool IsFirstRaiseOnStreet
		{
			get
			{
				return _isFirstRaiseOnStreet;
			}
			set
			{
				_isFirstRaiseOnStreet = value;
				RaisePropertyChanged("IsFirstRaiseOnStreet");
			}
		}

		public bool IsInPositionToPlayersVpiped
		{
			get
			{
				return _isInPositionToPlayersVpiped;
			}
			set
			{
				_isInPositionToPlayersVpiped = value;
				RaisePropertyChanged("IsInPositionToPlayersVpiped");
			}
		}

		public bool IsOutOfPositionToPlayersVpiped
		{
			get
			{
				return _isOutOfPositionToPlayersVpiped;
			}
			set
			{
				_isOutOfPositionToPlayersVpiped = value;
				RaisePropertyChanged("IsOutOfPositionToPlayersVpiped");
			}
		}

		/// <summary>
		/// Its setter raises no PropertyChanged, so a new list is not announced to bindings.
		/// </summary>
		public List<int> AvailablePlayerIds
		{
			get
			{
				return _availablePlayerIds;
			}
			set
			{
				_availablePlayerIds = value;
			}
		}

		/// <summary>
		/// SetModel builds this with a default of 2 to 10 and disables right infinity. A bound left
		/// at 2 or at 10 is omitted from Pars.
		/// </summary>
		public RangeViewModel PlayersLeftInHand
		{
			get
			{
				return _playersLeftInHand;
			}
			set
			{
				_playersLeftInHand = value;
				RaisePropertyChanged("PlayersLeftInHand");
			}
		}

		public bool PostedStraddle
		{
			get
			{
				return _postedStraddle;
			}
			set
			{
				_postedStraddle = value;
				RaisePropertyChanged("PostedStraddle");
			}
		}

		public bool NotPostedStraddle
		{
			get
			{
				return _notPostedStraddle;
			}
			set
			{
				_notPostedStraddle = value;
				RaisePropertyChanged("NotPostedStraddle");
			}
		}

		public bool IsLimp
		{
			get
			{
				return _isLimp;
			}
			set
			{
				_isLimp = value;
				RaisePropertyChanged("IsLimp");
			}
		}

		public bool IsNotLimp
		{
			get
			{
				return _isNotLimp;
			}
			set
			{
				_isNotLimp = value;
				RaisePropertyChanged("IsNotLimp");
			}
		}

		/// <summary>
		/// Derived only from model.Type in SetModel. GetModel never reads it; the action type comes
		/// from FilterActionType.
		/// </summary>
		public bool IsCall
		{
			get
			{
				return _isCall;
			}
			set
			{
				_isCall = value;
				RaisePropertyChanged("IsCall");
			}
		}

		/// <summary>
		/// UpdateIsDefault runs before this object subscribes to its own PropertyChanged. From then
		/// on, every raised property change recomputes IsDefault.
		/// </summary>
		public ActionInFilterViewModel(ActionInFilter model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			UpdateIsDefault();
			base.PropertyChanged += PropertyChangedEventHandler;
		}

		/// <summary>
		/// Copies the model into the properties. A flag is true when its key is present in Pars,
		/// whatever value is stored there. Range bounds come from GetRangeViewModelFromModel, and a
		/// missing key falls back to that range's default.
		/// </summary>
		public override void SetModel(ActionInFilter model)
		{
			_noModelChange = true;
			// Type and IsPlayersAction are combined into one FilterActionTypes value. GetModel
			// takes the two back apart.
			FilterActionType = FilterActionTypesHelper.GetType(model.Type, model.IsPlayersAction);
			IsHerosAction = model.IsPlayersAction;
			Positions = new PositionsDialogViewModel(model.Positions);
			// Edits inside the positions dialog reach UpdateIsDefault only through this hook,
			// because they do not raise this object's PropertyChanged.
			Positions.PropertyChanged += (object sender, PropertyChangedEventArgs e) => UpdateIsDefault();
			StatRanges = new ListViewModel<FilterStatRange, FilterStatRangeViewModel>(model.StatRanges, null, (FilterStatRange s) => new FilterStatRangeViewModel(s, true, null));
			IsStatRangesAppliedToLeftVillains = model.IsStatRangesAppliedToLeftVillains;
			PlayerId = model.PlayerId;
			// The list of selectable player ids is the same for every model.
			AvailablePlayerIds = new List<int> { 0, 1, 2, 3, 4, 5 };
			IsFirstNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstNonFoldActionOnStreet);
			IsLastNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastNonFoldActionOnStreet);
			IsFirstRaiseOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstRaiseOnStreet);
			IsInPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsInPositionToEveryone);
			IsOutOfPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionToEveryone);
			IsInPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsInPositionPostflopToAllVpiped);
			IsOutOfPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
			IsFirstPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstPlayersActionOnStreet);
			IsLastPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastPlayersActionOnStreet);
			// M is chosen if either M key exists; otherwise BB is used, also when neither key
			// exists. Example: Pars holds only AmountInMRight = 20, so IsBetSizeInM is true and
			// BetSizeRange gets the default Left and a Right of 20.
			IsBetSizeInM = model.Pars.ContainsKey(ActionParameters.AmountInMLeft) || model.Pars.ContainsKey(ActionParameters.AmountInMRight);
			IsBetSizeInBB = !IsBetSizeInM;
			PostedStraddle = model.Pars.ContainsKey(ActionParameters.PostedStraddle);
			// NotPostedStraddle is read only when PostedStraddle is false, and otherwise keeps its
			// current value. If both keys are present, only PostedStraddle is taken.
			if (!PostedStraddle)
			{
				NotPostedStraddle = model.Pars.ContainsKey(ActionParameters.NotPostedStraddle);
			}
			IsLimp = model.Pars.ContainsKey(ActionParameters.IsLimp);
			// IsLimp and IsNotLimp follow the same rule as the straddle pair: IsLimp wins when
			// both keys are present.
			if (!IsLimp)
			{
				IsNotLimp = model.Pars.ContainsKey(ActionParameters.IsNotLimp);
			}
			if (IsBetSizeInBB)
			{
				BetSizeRange = GetRangeViewModelFromModel(model, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			}
			else
			{
				BetSizeRange = GetRangeViewModelFromModel(model, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			}
			BetSizeToPotRange = GetRangeViewModelFromModel(model, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
			BetSizeToInitialPotOnStreetRange = GetRangeViewModelFromModel(model, ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			// The explicit 0 to 1 default means a missing BetSizeToEffStack key gives a range of 0
			// to 1, not the zero-to-infinity default.
			BetSizeToEffStackRange = GetRangeViewModelFromModel(model, ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight, new Range(0.0, 1.0));
			// This is set after the range view model is built, so it takes effect on the finished
			// instance. No PropertyChanged from it reaches UpdateIsDefault in a way that matters
			// while _noModelChange is true.
			BetSizeToEffStackRange.IsRightInfinityPossible = false;
			BetSizeToPrevVillActionRange = GetRangeViewModelFromModel(model, ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);
			IsHero = model.Pars.ContainsKey(ActionParameters.IsHeroByNickname);
			PotBeforeActionRange = GetRangeViewModelFromModel(model, ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);
			StacksizeToInitialPotRange = GetRangeViewModelFromModel(model, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
			IsStacksizeInM = model.Pars.ContainsKey(ActionParameters.StacksizeInMLeft) || model.Pars.ContainsKey(ActionParameters.StacksizeInMRight);
			IsStacksizeInBB = !IsStacksizeInM;
			if (IsStacksizeInBB)
			{
				StacksizeRange = GetRangeViewModelFromModel(model, ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			}
			else
			{
				StacksizeRange = GetRangeViewModelFromModel(model, ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
			}
			IsEffStacksizeInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeInMLeft) || model.Pars.ContainsKey(ActionParameters.EffStacksizeInMRight);
			IsEffStacksizeInBB = !IsEffStacksizeInM;
			if (IsEffStacksizeInBB)
			{
				EffStacksizeRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			}
			else
			{
				EffStacksizeRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);
			}
			EffStacksizeToPotRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
			EffStacksizeToPrevVillActionRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
			EffStacksizeToInitialPotRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
			IsEffStacksizeAmongVpipedInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMLeft) || model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMRight);
			IsEffStacksizeAmongVpipedInBB = !IsEffStacksizeAmongVpipedInM;
			if (IsEffStacksizeAmongVpipedInBB)
			{
				EffStacksizeAmonthVpipedRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			}
			else
			{
				EffStacksizeAmonthVpipedRange = GetRangeViewModelFromModel(model, ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);
			}
			OnlyAllin = model.Pars.ContainsKey(ActionParameters.OnlyAllin);
			ExcludeAllIn = model.Pars.ContainsKey(ActionParameters.ExcludeAllin);
			IsReg = model.Pars.ContainsKey(ActionParameters.IsReg);
			IsFish = model.Pars.ContainsKey(ActionParameters.IsFish);
			IsFishOrAtLeastOneRegLeft = model.Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
			IsHeroInHand = model.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand);
			IsNotHero = model.Pars.ContainsKey(ActionParameters.IsNotHeroByNickname);
			// DisableRightInfinity returns the same view model, so the call can be chained onto
			// the assignment.
			PlayersLeftInHand = GetRangeViewModelFromModel(model, ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight, new Range(2.0, 10.0)).DisableRightInfinity();
			// The hook is attached to the Items of the newly created StatRanges, so adding or
			// removing stat ranges updates IsDefault.
			StatRanges.Items.CollectionChanged += ((object sender, NotifyCollectionChangedEventArgs e) => UpdateIsDefault());
			IsCall = model.Type == ActionTypes.Call;
			// The flag is cleared first so that the next line's single recompute is not skipped.
			_noModelChange = false;
			UpdateIsDefault();
		}

		/// <summary>
		/// Writes every property back into the given model and returns the same instance. Scalar
		/// members are set first; then Pars is rebuilt from the flags and the ranges. It uses the
		/// same key pairs and unit choices that SetModel reads, so SetModel followed by GetModel
		/// gives back the same keys for any criteria this class knows.
		/// </summary>
		public override ActionInFilter GetModel(ActionInFilter model)
		{
			model.Type = FilterActionTypesHelper.GetActionType(FilterActionType);
			model.IsPlayersAction = IsHerosAction;
			model.Positions = Positions.GetModel();
			model.StatRanges = StatRanges.GetModel();
			model.IsStatRangesAppliedToLeftVillains = IsStatRangesAppliedToLeftVillains;
			model.PlayerId = PlayerId;
			// Pars is emptied before anything is written, so a criterion switched off in the
			// editor leaves no stale key behind. It also means each key is added only once in this
			// pass. The helpers below fill this same dictionary.
			(_parsToFill = model.Pars).Clear();
			// The order of these calls does not change the result. Each key may be added only
			// once, because Dictionary.Add throws when a key already exists.
			AddBoolToCriterias(IsFirstNonFoldActionOnStreet, ActionParameters.IsFirstNonFoldActionOnStreet);
			AddBoolToCriterias(IsLastNonFoldActionOnStreet, ActionParameters.IsLastNonFoldActionOnStreet);
			AddBoolToCriterias(IsFirstPlayersActionOnStreet, ActionParameters.IsFirstPlayersActionOnStreet);
			AddBoolToCriterias(IsLastPlayersActionOnStreet, ActionParameters.IsLastPlayersActionOnStreet);
			AddBoolToCriterias(IsFirstRaiseOnStreet, ActionParameters.IsFirstRaiseOnStreet);
			AddBoolToCriterias(IsInPositionToEveryone, ActionParameters.IsInPositionToEveryone);
			AddBoolToCriterias(IsOutOfPositionToEveryone, ActionParameters.IsOutOfPositionToEveryone);
			AddBoolToCriterias(IsInPositionToPlayersVpiped, ActionParameters.IsInPositionPostflopToAllVpiped);
			AddBoolToCriterias(IsOutOfPositionToPlayersVpiped, ActionParameters.IsOutOfPositionPostflopToAllVpiped);
			AddBoolToCriterias(PostedStraddle, ActionParameters.PostedStraddle);
			AddBoolToCriterias(NotPostedStraddle, ActionParameters.NotPostedStraddle);
			AddBoolToCriterias(IsLimp, ActionParameters.IsLimp);
			AddBoolToCriterias(IsNotLimp, ActionParameters.IsNotLimp);
			// Only the key pair for the chosen unit is written, so the other unit's keys are
			// absent after this call.
			if (IsBetSizeInBB)
			{
				AddRangeToModel(BetSizeRange, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
			}
			else
			{
				AddRangeToModel(BetSizeRange, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);
			}
			AddRangeToModel(BetSizeToPotRange, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
			AddRangeToModel(BetSizeToEffStackRange, ActionParameters.BetSizeToEffStackLeft, ActionParameters.BetSizeToEffStackRight);
			AddRangeToModel(BetSizeToInitialPotOnStreetRange, ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);
			AddRangeToModel(BetSizeToPrevVillActionRange, ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);
			// The stack-size unit choice works like the bet-size choice above: it picks the key
			// pair and does not convert values.
			if (IsStacksizeInBB)
			{
				AddRangeToModel(StacksizeRange, ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
			}
			else
			{
				AddRangeToModel(StacksizeRange, ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
			}
			AddRangeToModel(StacksizeToInitialPotRange, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);
			if (IsEffStacksizeInBB)
			{
				AddRangeToModel(EffStacksizeRange, ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
			}
			else
			{
				AddRangeToModel(EffStacksizeRange, ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);
			}
			if (IsEffStacksizeAmongVpipedInBB)
			{
				AddRangeToModel(EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);
			}
			else
			{
				AddRangeToModel(EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);
			}
			AddRangeToModel(EffStacksizeToPotRange, ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
			AddRangeToModel(EffStacksizeToPrevVillActionRange, ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);
			AddRangeToModel(EffStacksizeToInitialPotRange, ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);
			// PlayersLeftInHand is compared against its 2 to 10 default, so only bounds the user
			// moved produce keys.
			AddRangeToModel(PlayersLeftInHand, ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);
			AddBoolToCriterias(OnlyAllin, ActionParameters.OnlyAllin);
			AddBoolToCriterias(ExcludeAllIn, ActionParameters.ExcludeAllin);
			AddBoolToCriterias(IsFish, ActionParameters.IsFish);
			AddBoolToCriterias(IsReg, ActionParameters.IsReg);
			AddBoolToCriterias(IsFishOrAtLeastOneRegLeft, ActionParameters.IsFishOrAtLeast2RegsLeft);
			AddBoolToCriterias(IsHero, ActionParameters.IsHeroByNickname);
			AddBoolToCriterias(IsNotHero, ActionParameters.IsNotHeroByNickname);
			AddBoolToCriterias(IsHeroInHand, ActionParameters.IsHeroLeftInHand);
			return model;
		}

		/// <summary>
		/// Writes a bound only when it differs from the range's own DefaultValue by more than
		/// IsAlmostEqual allows. A range left at its default adds nothing. Example:
		/// BetSizeToEffStackRange has a default of 0 to 1; after editing it to 0.5 to 1, only
		/// BetSizeToEffStackLeft = 0.5 is added.
		/// </summary>
		private void AddRangeToModel(RangeViewModel vm, ActionParameters leftParam, ActionParameters rightParam)
		{
			if (!vm.Left.IsAlmostEqual(vm.DefaultValue.Left))
			{
				_parsToFill.Add(leftParam, vm.Left);
			}
			if (!vm.Right.IsAlmostEqual(vm.DefaultValue.Right))
			{
				_parsToFill.Add(rightParam, vm.Right);
			}
		}

		/// <summary>
		/// A criterion is stored as key present with the value 1.0. False adds nothing. SetModel
		/// only checks ContainsKey, so the stored number is never read back.
		/// </summary>
		private void AddBoolToCriterias(bool value, ActionParameters paramType)
		{
			if (value)
			{
				_parsToFill.Add(paramType, 1.0);
			}
		}

		/// <summary>
		/// Builds a range from a pair of Pars keys. Each missing key takes the matching bound of
		/// defaultValue, which is Range.ZeroToInfInstance when none is passed. The same default
		/// becomes the view model's DefaultValue, and AddRangeToModel later compares against it.
		/// The returned view model is already hooked to UpdateIsDefault.
		/// </summary>
		private RangeViewModel GetRangeViewModelFromModel(ActionInFilter model, ActionParameters leftParam, ActionParameters rightParam, Range defaultValue = null)
		{
			defaultValue = defaultValue ?? Range.ZeroToInfInstance;
			double value;
			if (!model.Pars.TryGetValue(leftParam, out value))
			{
				value = defaultValue.Left;
			}
			double value2;
			if (!model.Pars.TryGetValue(rightParam, out value2))
			{
				value2 = defaultValue.Right;
			}
			RangeViewModel rangeViewModel = new RangeViewModel(new Range(value, value2), defaultValue);
			rangeViewModel.PropertyChanged += RangeViewModel_PropertyChanged;
			return rangeViewModel;
		}

		/// <summary>
		/// Rebuilds a model from the current properties through the parameterless GetModel and asks
		/// whether it IsDefault. IsDefault is assigned only when the result differs, which ends the
		/// loop started by its own PropertyChanged. The call does nothing while SetModel is
		/// running.
		/// </summary>
		public void UpdateIsDefault()
		{
			if (!_noModelChange)
			{
				bool flag = GetModel().IsDefault();
				if (flag != IsDefault)
				{
					IsDefault = flag;
				}
			}
		}

		/// <summary>
		/// Attached to this object's own PropertyChanged, so any raised property change recomputes
		/// IsDefault, including IsSelected and IsDefault itself.
		/// </summary>
		private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
		{
			UpdateIsDefault();
		}

		/// <summary>
		/// Attached to each RangeViewModel built by GetRangeViewModelFromModel, so editing a bound
		/// recomputes IsDefault.
		/// </summary>
		private void RangeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateIsDefault();
		}
	}
}
