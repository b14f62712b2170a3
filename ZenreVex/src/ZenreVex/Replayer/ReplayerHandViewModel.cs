/*
 * Drives a poker hand replayer view. It turns a hand record into an ordered list of replay states
 * and exposes the current state's pot, board, seats and layout as bindable properties. Navigation
 * calls such as next, previous, jump to street, skip to end and reset pick a target state and pass
 * it to SetHandState. SetHandState compares the target with the state at CurrentHandStateIndex, so
 * the callers move the index only afterwards. Layout values are fractions from the room's replayer
 * profile, scaled by ReplayerSize whenever that size is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using HandModels;
using Common;
using CalsaLia;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Replayer.Chips;
using dalbeRel;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// View model for one replayed hand. It provides navigation state to the controls and receives
    /// their navigation commands, and it owns the seat view models it creates on the first state
    /// change.
    /// </summary>
    public class ReplayerHandViewModel : ObservableObject, IReplayerHandNavigationStateProvider, IReplayerHandNavigationObserver
    {
        #region Properties
        public HandRecord Hand { get; set; }

        public string NicknameOnPrefferedSeat { get; set; }

        public bool IsMini { get; }

        public event Action<Streets> StreetCardsAnimated;
        public event Action<Streets> StreetCardsBackAnimated;

        public event Action<ReplayerHandViewModel, ReplayerHandStateChangedEventArgs> HandStateChanged;

        public ReplayerHandViewModel(HandRecord hand, string nicknameOnPrefferedSeat, bool isMini)
        {
            Hand = hand;
            // If no preferred seat nickname is given, the hero's nickname is used, or null if the
            // hand has no hero. The resolved value is also what the state builder receives.
            nicknameOnPrefferedSeat = nicknameOnPrefferedSeat ??(hand.Hero?.Nickname);
            NicknameOnPrefferedSeat = nicknameOnPrefferedSeat;
            IsMini = isMini;

            ReplayerProfile = ConfigReplayer.I.GetReplayerProfile(hand.Room);
            TableImage = ReplayerProfile.TableBitmapSource;

            // The order of these steps matters: the states must exist before the first
            // SetHandState. At this point CurrentHandStateIndex is still 0, so that call compares
            // the first state with itself. Because Seats is still null, that call creates the
            // seats.
            HandStates = ReplayHandStatesHelper.GetStates(hand, nicknameOnPrefferedSeat);
            TableSize = hand.TableSize;

            PotFontSize = ReplayerProfile.PotFotSize;

            SetHandState(HandStates.First(), false);

            // Height follows from the profile's width-to-height ratio. For example, a width of 800
            // and a ratio of 1.6 give 800 by 500. Setting the size here, after the seats exist,
            // runs OnReplayerSizeChanged, which arranges those seats.
            ReplayerSize = isMini
                               ? new Size(ConfigReplayer.I.MiniReplayerWidth, ConfigReplayer.I.MiniReplayerWidth / ReplayerProfile.ReplayerWidthToHeight)
                               : new Size(ConfigReplayer.I.ReplayerWidth, ConfigReplayer.I.ReplayerWidth / ReplayerProfile.ReplayerWidthToHeight);
        }

        /// <summary>
        /// Throws if the index is outside HandStates. The navigation methods keep it within 0 to
        /// Count minus 1 only when callers respect the availability flags.
        /// </summary>
        public ReplayerHandState CurrentHandState => HandStates[CurrentHandStateIndex];

        public List<ReplayerHandState> HandStates { get; set; }

        public ReplayerProfile ReplayerProfile { get; set; }

        public int TableSize;

        public BitmapImage TableImage { get; set; }
        
        public List<ReplayerSeatViewModel> Seats { get; set; }

        Size _replayerSize;
        /// <summary>
        /// Every assignment recomputes all dependent positions and sizes before notifying bindings.
        /// </summary>
        public Size ReplayerSize
        {
            get => _replayerSize;
            set
            {
                _replayerSize = value;
                OnReplayerSizeChanged();
                RaisePropertyChanged();
            }
        }

        Point _playingAreaVerticalOffset;
        public Point PlayingAreaVerticalOffset
        {
            get => _playingAreaVerticalOffset;
            set
            {
                _playingAreaVerticalOffset = value;
                RaisePropertyChanged();
            }
        } 

        Point _boardCardsStartPoint;
        public Point BoardCardsStartPoint
        {
            get => _boardCardsStartPoint;
            set
            {
                _boardCardsStartPoint = value;
                RaisePropertyChanged();
            }
        }

        Point _potStartPoint;
        public Point PotStartPoint
        {
            get => _potStartPoint;
            set
            {
                _potStartPoint = value;
                RaisePropertyChanged();
            }
        }

        Point _potChipsStartPoint;
        public Point PotChipsStartPoint
        {
            get => _potChipsStartPoint;
            set
            {
                _potChipsStartPoint = value;
                RaisePropertyChanged();
            }
        }

        double _potFontSize;
        public double PotFontSize
        {
            get => _potFontSize;
            set
            {
                _potFontSize = value;
                RaisePropertyChanged();
            }
        }

        double _boardCardWidth;
        public double BoardCardWidth
        {
            get => _boardCardWidth;
            set
            {
                _boardCardWidth = value;
                RaisePropertyChanged();
            }
        }

        double _boardCardHeight;
        public double BoardCardHeight
        {
            get => _boardCardHeight;
            set
            {
                _boardCardHeight = value;
                RaisePropertyChanged();
            }
        }

        List<Card> _boardCards;
        public List<Card> BoardCards
        {
            get => _boardCards;
            set
            {
                _boardCards = value;
                RaisePropertyChanged();
            }
        }
        
        double _pot;
        public double Pot
        {
            get => _pot;
            set
            { 
                _pot = value; 
                RaisePropertyChanged();
            }
        }

        List<List<ReplayerChip>> _potChipHeaps;
        public List<List<ReplayerChip>> PotChipHeaps
        {
            get => _potChipHeaps;
            set
            {
                _potChipHeaps = value;
                RaisePropertyChanged();
            }
        }

        double _initialPot;
        public double InitialPot
        {
            get => _initialPot; 
            set
            {
                _initialPot = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// It is changed only after SetHandState and the animation helpers have run. While they run
        /// it still points at the state being left, which they read as the previous state.
        /// </summary>
        public int CurrentHandStateIndex { get; set; }


        double _chipWidth;
        public double ChipWidth
        {
            get => _chipWidth;
            set
            {
                _chipWidth = value;
                RaisePropertyChanged();
            }
        }

        double _colorMarkerWidth;
        public double ColorMarkerWidth
        {
            get => _colorMarkerWidth;
            set
            {
                _colorMarkerWidth = value;
                RaisePropertyChanged();
            }
        }

        PotOdds _potOdds;

        public PotOdds PotOdds
        {
            get => _potOdds;
            set
            {
                _potOdds = value;
                RaisePropertyChanged();
            }
        }

        bool _isRunningTwice;

        public bool IsRunningTwice
        {
            get => _isRunningTwice;
            set
            {
                _isRunningTwice = value;
                RaisePropertyChanged();
            }
        }

        ReplayerRunItTwiceBoardViewModel _runItTwiceBoard;

        public ReplayerRunItTwiceBoardViewModel RunItTwiceBoard
        {
            get => _runItTwiceBoard;
            set
            {
                _runItTwiceBoard = value;
                RaisePropertyChanged();
            }
        }

       
        /// <summary>
        /// Applies a replay state to the bound properties. Pot and initial pot are shown in big
        /// blinds or amounts, depending on the setting. The pot chip heaps, however, are always
        /// built from the raw initial pot amount, so the chip denominations match. If anything
        /// throws, the exception is logged and the remaining steps are skipped.
        /// </summary>
        public void SetHandState(ReplayerHandState handState, bool animated)
        {
            try
            {
                Pot = ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.PotInBB, 2).Rounded(2) : Math.Round(handState.Pot, 2).Rounded(2);
                PotChipHeaps = ChipHelper.GetChipHeaps(ChipHelper.GetChips(handState.InitialPot.Rounded(2), ReplayerProfile.Chips), ReplayerProfile.MaxChipHeapsInPot, ReplayerProfile.MaxChipsInHeap);
                InitialPot = ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.InitialPotInBB, 2).Rounded(2) : Math.Round(handState.InitialPot, 2).Rounded(2);
                
                // A copy is made so that later changes to the displayed list cannot alter the
                // stored state's cards.
                BoardCards = handState.BoardCards?.ToList(); // clone
                PotOdds = handState.PotOdds;

                if (Seats == null)
                {
                    // The first call builds one seat view model per state seat, in state order.
                    Seats = handState.Seats.Select(h => new ReplayerSeatViewModel(h, ReplayerProfile, TableSize, this)).ToList();
                }
                else
                {
                    // Later calls assume each state has the same number of seats as Seats, in the
                    // same order, because seats are matched by index.
                    for (int i = 0; i < handState.Seats.Count; i++)
                    {
                        Seats[i].SetState(handState.Seats[i]);

                        if (animated)
                        {
                            // Direction is decided by StateIndex. Forward when the old state's
                            // index is lower, backward otherwise, which includes equal indexes.
                            if (HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex)
                                Seats[i].AnimateStateSwitchToNext(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            else
                                Seats[i].AnimateStateSwitchToPrevious(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                        }
                    }
                }

                IsRunningTwice = handState.IsRunningTwice;

                if (IsRunningTwice)
                {
                    // A new board view model is created for each running-twice state and sized
                    // immediately, since it did not exist at the last size change.
                    RunItTwiceBoard = new ReplayerRunItTwiceBoardViewModel(handState.RunItTwiceBoardState);
                    RunItTwiceBoard?.OnReplayerSizeChanged(ReplayerSize, ReplayerProfile);
                } 

                // The event carries the old state, or null if the index is out of range, then the
                // new state, then whether the move was forward.
                HandStateChanged?.Invoke(this, new ReplayerHandStateChangedEventArgs(CurrentHandStateIndex >= 0 && CurrentHandStateIndex < HandStates.Count ? HandStates[CurrentHandStateIndex] : null, handState, HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex));
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in ReplayerHandViewModel.SetHandState", ex);
            }
        }


        /// <summary>
        /// Runs after SetHandState when moving forward. On a street change, each seat first shows
        /// its bet from the previous state and then animates those chips toward the pot chips
        /// point. Listeners are then told which new street's cards to animate. A final state
        /// empties the pot display.
        /// </summary>
        public void AddAnimationsToNextState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                if (newHandState != null && prevHandState != null && newHandState.Street > prevHandState.Street)
                {
                    Seats?.NotNull().ForEach(h =>
                    {
                        ReplayerSeatState state = prevHandState.GetSeatState(h.Nickname);
                        // The displayed bet follows the big-blind setting, but ChipsAmount always
                        // uses the raw amount so the chip stack matches real denominations.
                        h.BetAmount = ConfigReplayer.I.ShowBbsInsteadOfAmounts ? state.BetAmountInBB.Rounded(2) : state.BetAmount.Rounded(2);
                        h.ChipsAmount = state.BetAmount.Rounded(2);
                        h.RaiseChipsToPotAnimated(PotChipsStartPoint);
                    });

                    StreetCardsAnimated?.Invoke(newHandState.Street);
                }
                

                // This is checked separately from the street change, so a final state reached
                // within the same street also clears the pot.
                if (newHandState != null && newHandState.IsFinalState)
                {
                    Pot = 0;
                    InitialPot = 0;
                    PotChipHeaps = null;
                }
            }
            catch (Exception ex)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToNextState", ex);
            }
        }

        /// <summary>
        /// When stepping back to an earlier street, the board of the state being left is restored.
        /// This way the back animation for that street starts from the cards that were showing. A
        /// null newHandState throws and is logged.
        /// </summary>
        public void AddAnimationsToPreviosState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                if (prevHandState != null && newHandState.Street < prevHandState.Street)
                {
                    BoardCards = prevHandState.BoardCards.ToList();
                    StreetCardsBackAnimated?.Invoke(prevHandState.Street);
                }
            }
            catch (Exception ex)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToPreviosState", ex);
            }
        }

        #region update components positions

        /// <summary>
        /// Converts the profile's fractional positions and sizes to pixels. For example, a board
        /// card width fraction of 0.06 at a width of 800 gives 48, and the card height comes from
        /// the card view's height-to-width ratio. Seats are arranged even without a profile; the
        /// other values are not.
        /// </summary>
        public void OnReplayerSizeChanged()
        {
            Seats?.ForEach(h => h?.Arrange(ReplayerSize, ReplayerProfile, TableSize, Hand.PokerGame));

            if (ReplayerProfile != null)
            {
                BoardCardWidth = ReplayerProfile.BoardCardWidth * ReplayerSize.Width;
                BoardCardHeight = BoardCardWidth * CardView.HeightToWidthRatio;

                BoardCardsStartPoint = ReplayerProfile.BoardTopLeftCorner.Scale(ReplayerSize.Width, ReplayerSize.Height);

                PotStartPoint = ReplayerProfile.PotTopLeftCorner.Scale(ReplayerSize.Width, ReplayerSize.Height);
                PotChipsStartPoint = ReplayerProfile.PotChipsStartPoint.Scale(ReplayerSize.Width, ReplayerSize.Height);

                ChipWidth = ReplayerSize.Width * ReplayerProfile.ChipWidth;
                ColorMarkerWidth = ReplayerSize.Width * ReplayerProfile.ColorMarkerWidth;

                RunItTwiceBoard?.OnReplayerSizeChanged(ReplayerSize, ReplayerProfile);
            }
        }

        #endregion
        #endregion

        #region IReplayerHandNavigationStateProvider
        public Streets CurrentStreet => CurrentHandState.Street;

        /// <summary>
        /// True while a later state exists. OnNextAction indexes past the end if it is called when
        /// this is false.
        /// </summary>
        public bool IsNextActionAvailable => CurrentHandStateIndex < HandStates.Count - 1;

        /// <summary>
        /// The guard for OnPreviousAction, which would otherwise read index -1.
        /// </summary>
        public bool IsPreviousActionAvailable => CurrentHandStateIndex > 0;

        public Streets LastStreet => Hand.LastStreet;

        #endregion



        public event Action StateUpdated;


        #region IReplayerHandNavigationObserver

        /// <summary>
        /// Applies the next state with animation, then runs the forward street animations against
        /// the state at the unchanged index. Only then is the index incremented; incrementing first
        /// would make both steps compare the new state with itself.
        /// </summary>
        public void OnNextAction()
        {
            var nextState = HandStates[CurrentHandStateIndex + 1];

            SetHandState(nextState, true);
            AddAnimationsToNextState(HandStates[CurrentHandStateIndex], nextState);

            CurrentHandStateIndex++;
        }

        /// <summary>
        /// Mirrors OnNextAction. The index is decremented last so the direction check and the back
        /// animation still see the state being left.
        /// </summary>
        public void OnPreviousAction()
        {
            var prevState = HandStates[CurrentHandStateIndex - 1];

            SetHandState(prevState, true);
            AddAnimationsToPreviosState(HandStates[CurrentHandStateIndex], prevState);

            CurrentHandStateIndex--;
        }

        /// <summary>
        /// Jumps without animation to the first state on the given street. If no state has that
        /// street, nothing changes.
        /// </summary>
        public void OnSwitchStreet(Streets street)
        {
            var state = HandStates.FirstOrDefault(h => h.Street == street);
            if (state != null)
            {
                SetHandState(state, false);
                CurrentHandStateIndex = HandStates.IndexOf(state);
            }
        }

        /// <summary>
        /// Skips animation, so the final-state pot clearing done in AddAnimationsToNextState does
        /// not run here.
        /// </summary>
        public void OnSkipToEnd()
        {
            SetHandState(HandStates.Last(), false);
            CurrentHandStateIndex = HandStates.Count - 1;
        }

        public void OnReset()
        {
            SetHandState(HandStates[0], false);
            CurrentHandStateIndex = 0;
        }

        #endregion
    }

    /// <summary>
    /// Holds a card, its bounds and whether it is hidden. The setters store values without raising
    /// PropertyChanged, so bindings see only the values present when they read.
    /// </summary>
    public class ReplayerCardViewModel : ObservableObject
    {
        Rect _bounds;
        bool _isHidden;
        Card _card;

        public Rect Bounds
        {
            get => _bounds;
            set => _bounds = value;
        }

        public bool IsHidden
        {
            get => _isHidden;
            set => _isHidden = value;
        }

        public Card Card
        {
            get => _card;
            set => _card = value;
        }
    }
}
