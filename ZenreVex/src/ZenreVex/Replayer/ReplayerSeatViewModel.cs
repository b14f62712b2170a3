/*
 * Models one seat of a poker hand replayer: it holds the seat's stack, bet, position, fold and
 * active flags, pocket cards and screen layout, and turns the step from one replay state to the
 * next into animation events. SetState copies a ReplayerSeatState into the bindable properties,
 * and SetBetAmount updates the shown bet and rebuilds the chip heaps. AnimateStateSwitchToNext and
 * AnimateStateSwitchToPrevious compare two states and raise events for the view to play. Arrange
 * turns the profile's seat geometry, given as fractions of the replayer size, into pixel bounds,
 * cards, font sizes and chip points. Arrange reads SeatNmb and PocketCards, so SetState must run
 * first; the constructor does this.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ZenreVex.Replayer
{
    public class ReplayerSeatViewModel : ObservableObject
    {
        #region ExtraChipsAnimated

        /// <summary>
        /// The first argument is the change in the chip amount to animate. The second is the change
        /// in the shown bet that the caller has already applied, or 0 when none was applied.
        /// </summary>
        public delegate void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount);
        /// <summary>
        /// These events and ChipsToWinnerAnimated and FoldBackAnimated have no default handler. The
        /// animation methods raise ChipsAnimated, ChipsBackAnimated, ChipsToPotBackAnimated,
        /// ExtraChipsAnimated, ExtraChipsBackAnimated, ChipsToWinnerAnimated and FoldBackAnimated
        /// directly, so a handler must be attached before those methods run.
        /// </summary>
        public event Action ChipsAnimated;
        public event Action ChipsBackAnimated;
        public event Action<Point> ChipsToPotAnimated;
        public event Action<Point> ChipsToPotBackAnimated;
        public event OnExtraChipsAnimated ExtraChipsAnimated;
        public event OnExtraChipsAnimated ExtraChipsBackAnimated;

        #endregion ExtraChipsAnimated

        #region ChipsToWinnerAnimated

        public delegate void OnChipsToWinnerAnimated(double wonChips, double wonAmount);
        public event OnChipsToWinnerAnimated ChipsToWinnerAnimated;

        #endregion ChipsToWinnerAnimated

        /// <summary>
        /// These start with an empty delegate, so they can be raised with no subscriber attached.
        /// </summary>
        public event Action<ActionTypes> ActionAnimated = delegate { };
        public event Action IsActiveAnimated = delegate { };
        public event Action FoldAnimated = delegate { };
        public event Action FoldBackAnimated;

        /// <summary>
        /// AnimateStateSwitchToPrevious reads PotChipsStartPoint from this to send chips back out
        /// of the pot.
        /// </summary>
        private ReplayerHandViewModel _ParentHandViewModel;
        public ReplayerHandViewModel ParentHandViewModel
        {
            get => _ParentHandViewModel;
            set => _ParentHandViewModel = value;
        }
        /// <summary>
        /// Set by SetState and used by Arrange to look up this seat's layout data in the profile.
        /// </summary>
        public int SeatNmb;

        private ReplayerProfile _ReplayerProfile;
        public ReplayerProfile ReplayerProfile
        {
            get => _ReplayerProfile;
            set => _ReplayerProfile = value;
        }

        /// <summary>
        /// Set once in the constructor from the profile's data for this seat and table size.
        /// </summary>
        private bool _IsBetAmountToTheLeftOfChips;
        public bool IsBetAmountToTheLeftOfChips
        {
            get { return _IsBetAmountToTheLeftOfChips; }
            set
            {
                _IsBetAmountToTheLeftOfChips = value;
                RaisePropertyChanged("IsBetAmountToTheLeftOfChips");
            }
        }

        private RectViewModel _SeatBounds = null;
        public RectViewModel SeatBounds
        {
            get { return _SeatBounds; }
            set
            {
                _SeatBounds = value;
                RaisePropertyChanged("SeatBounds");
            }
        }

        private ObservableCollection<ReplayerCardViewModel> _HiddenCards = null;
        public ObservableCollection<ReplayerCardViewModel> HiddenCards
        {
            get { return _HiddenCards; }
            set
            {
                _HiddenCards = value;
                RaisePropertyChanged("HiddenCards");
            }
        }

        private ObservableCollection<ReplayerCardViewModel> _VisibleCards = null;
        public ObservableCollection<ReplayerCardViewModel> VisibleCards
        {
            get { return _VisibleCards; }
            set
            {
                _VisibleCards = value;
                RaisePropertyChanged("VisibleCards");
            }
        }

        private Point _ChipsLeftBottomCorner;
        public Point ChipsLeftBottomCorner
        {
            get { return _ChipsLeftBottomCorner; }
            set
            {
                _ChipsLeftBottomCorner = value;
                RaisePropertyChanged("ChipsLeftBottomCorner");
            }
        }

        private Point _DealerChipPoint;
        public Point DealerChipPoint
        {
            get { return _DealerChipPoint; }
            set
            {
                _DealerChipPoint = value;
                RaisePropertyChanged("DealerChipPoint");
            }
        }

        private double _ChipWidth;
        public double ChipWidth
        {
            get { return _ChipWidth; }
            set
            {
                _ChipWidth = value;
                RaisePropertyChanged("ChipWidth");
            }
        }

        private double _CardWidth;
        public double CardWidth
        {
            get { return _CardWidth; }
            set
            {
                _CardWidth = value;
                RaisePropertyChanged("CardWidth");
            }
        }

        private double _NicknameFontSize;
        public double NicknameFontSize
        {
            get { return _NicknameFontSize; }
            set
            {
                _NicknameFontSize = value;
                RaisePropertyChanged("NicknameFontSize");
            }
        }

        private double _StacksizeFontSize;
        public double StacksizeFontSize
        {
            get { return _StacksizeFontSize; }
            set
            {
                _StacksizeFontSize = value;
                RaisePropertyChanged("StacksizeFontSize");
            }
        }

        private double _ActionFontSize;
        public double ActionFontSize
        {
            get { return _ActionFontSize; }
            set
            {
                _ActionFontSize = value;
                RaisePropertyChanged("ActionFontSize");
            }
        }

        private double _PositionFontSize;
        public double PositionFontSize
        {
            get { return _PositionFontSize; }
            set
            {
                _PositionFontSize = value;
                RaisePropertyChanged("PositionFontSize");
            }
        }

        /// <summary>
        /// Has no change notification, so the value must be in place before the view binds. Arrange
        /// sets it.
        /// </summary>
        private string _StacksizeForeground;
        public string StacksizeForeground
        {
            get { return _StacksizeForeground; }
            set { _StacksizeForeground = value; }
        }

        private double _Stacksize;
        public double Stacksize
        {
            get { return _Stacksize; }
            set
            {
                // Compares with a tolerance, so a float difference below 0.000001 raises no
                // notification. The new value is still stored.
                bool changed = !value.IsAlmostEqual(_Stacksize, 0.000001);
                _Stacksize = value;
                if (changed)
                    RaisePropertyChanged("Stacksize");
            }
        }

        private string _Nickname;
        /// <summary>
        /// Has no change notification. Only SetState sets it.
        /// </summary>
        public string Nickname
        {
            get { return _Nickname; }
            set { _Nickname = value; }
        }

        private double _BetAmount;
        public double BetAmount
        {
            get { return _BetAmount; }
            set
            {
                bool changed = !value.IsAlmostEqual(_BetAmount, 0.000001);
                _BetAmount = value;
                if (changed)
                    RaisePropertyChanged("BetAmount");
            }
        }

        /// <summary>
        /// Holds the bet in real money, even when BetAmount is shown in big blinds. The chip
        /// pictures are built from this value.
        /// </summary>
        private double _ChipsAmount;
        public double ChipsAmount
        {
            get { return _ChipsAmount; }
            set
            {
                // ChipHeaps is rebuilt only when the amount moves by more than 0.000001. The
                // rebuild reads ReplayerProfile.Chips, so ReplayerProfile must be set before this
                // setter runs.
                bool chipsBlockChanged = !value.IsAlmostEqual(_ChipsAmount, 0.000001);
                _ChipsAmount = value;
                if (chipsBlockChanged)
                {
                    ChipHeaps = ChipHelper.GetChipHeaps(ChipHelper.GetChips(value, ReplayerProfile.Chips), ReplayerProfile.MaxChipHeapsInBet, ReplayerProfile.MaxChipsInHeap);
                    RaisePropertyChanged("ChipsAmount");
                }
            }
        }

        private List<List<ReplayerChip>> _ChipHeaps;
        public List<List<ReplayerChip>> ChipHeaps
        {
            get { return _ChipHeaps; }
            set
            {
                _ChipHeaps = value;
                RaisePropertyChanged("ChipHeaps");
            }
        }

        private Positions _Position = Positions.None;
        public Positions Position
        {
            get { return _Position; }
            set
            {
                bool changed = value != _Position;
                _Position = value;
                if (changed)
                    RaisePropertyChanged("Position");
            }
        }

        private bool _IsDealer = false;
        /// <summary>
        /// Has no change notification. Arrange draws the dealer chip from DealerChipPoint, not from
        /// this flag.
        /// </summary>
        public bool IsDealer
        {
            get { return _IsDealer; }
            set { _IsDealer = value; }
        }

        private bool _IsFolded;
        public bool IsFolded
        {
            get { return _IsFolded; }
            set
            {
                bool changed = value != _IsFolded;
                _IsFolded = value;
                if (changed)
                    RaisePropertyChanged("IsFolded");
            }
        }

        private bool _IsActive;
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                bool changed = value != _IsActive;
                _IsActive = value;
                if (changed)
                    RaisePropertyChanged("IsActive");
            }
        }

        private bool _IsCardsVisible = false;
        public bool IsCardsVisible
        {
            get { return _IsCardsVisible; }
            set
            {
                bool changed = value != _IsCardsVisible;
                _IsCardsVisible = value;
                if (changed)
                    RaisePropertyChanged("IsCardsVisible");
            }
        }

        private bool _IsCardsHidden = false;
        public bool IsCardsHidden
        {
            get { return _IsCardsHidden; }
            set
            {
                bool changed = value != _IsCardsHidden;
                _IsCardsHidden = value;
                if (changed)
                    RaisePropertyChanged("IsCardsHidden");
            }
        }

        private List<dalbeRel.Card> _PocketCards = null;
        public List<dalbeRel.Card> PocketCards
        {
            get { return _PocketCards; }
            set
            {
                // Compares by reference, so a new list holding the same cards still counts as a
                // change and raises a notification.
                bool changed = value != _PocketCards;
                _PocketCards = value;
                if (changed)
                    RaisePropertyChanged("PocketCards");
            }
        }

        private string _ColorMarker = null;
        public string ColorMarker
        {
            get { return _ColorMarker; }
            set
            {
                bool changed = value != _ColorMarker;
                _ColorMarker = value;
                if (changed)
                    RaisePropertyChanged("ColorMarker");
            }
        }

        private Point _ColorMarkerTopLeft;
        public Point ColorMarkerTopLeft
        {
            get { return _ColorMarkerTopLeft; }
            set
            {
                _ColorMarkerTopLeft = value;
                RaisePropertyChanged("ColorMarkerTopLeft");
            }
        }

        private double? _Equity;
        public double? Equity
        {
            get { return _Equity; }
            set
            {
                _Equity = value;
                RaisePropertyChanged("Equity");
            }
        }

        /// <summary>
        /// The order matters. ReplayerProfile is set before SetState because SetState calls
        /// SetBetAmount, whose ChipsAmount setter reads the profile's chip set.
        /// </summary>
        public ReplayerSeatViewModel(ReplayerSeatState initialState, ReplayerProfile replayerProfile, int tableSize, ReplayerHandViewModel parentHandViewModel)
        {
            ParentHandViewModel = parentHandViewModel;
            ReplayerProfile = replayerProfile;
            SetState(initialState);
            IsBetAmountToTheLeftOfChips = replayerProfile.GetSeatData(initialState.SeatNmb, tableSize).ChipAmountToTheLeftOfChips;
        }

        public void SetState(ReplayerSeatState state)
        {
            // Shows the stack in big blinds or in money, as the replayer config chooses, rounded
            // to two decimal places.
            Stacksize = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? state.StacksizeInBB : state.Stacksize).Rounded(2);

            Nickname = state.Nickname;

            SetBetAmount(state);

            Position = state.Player.SeatPosition;
            IsDealer = state.IsDealer;
            IsFolded = state.IsFolded;
            IsActive = state.IsActive;
            IsCardsVisible = state.IsCardsVisible;
            IsCardsHidden = state.IsCardsHidden;
            // PocketCards becomes null when the state has no pocket cards. Arrange then sets
            // VisibleCards to null.
            PocketCards = (state.PocketCards != null) ? state.PocketCards.Cards : null;
            SeatNmb = state.SeatNmb;
            ColorMarker = state.ColorMarker;
            Equity = state.EquityPercents;
        }

        /// <summary>
        /// Returns the change in the shown bet. For example, if the shown bet is 2 and the state's
        /// bet is 6 in the shown unit, the shown bet becomes 6 and the method returns 4.
        /// </summary>
        public double SetBetAmount(ReplayerSeatState state)
        {
            double prev = BetAmount;
            double curr = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? state.BetAmountInBB : state.BetAmount).Rounded(2);
            BetAmount = curr;
            // Chips always come from the money amount, unlike BetAmount above.
            ChipsAmount = state.BetAmount.Rounded(2);
            return BetAmount - prev;
        }

        /// <summary>
        /// Stepping into a final state sends the seat's share of the won pot to the winner and
        /// skips every other animation.
        /// </summary>
        public void AnimateStateSwitchToNext(ReplayerSeatState prevState, ReplayerSeatState curState)
        {
            if (curState.ParentHandState.IsFinalState)
            {
                ChipsToWinnerAnimated(curState.AmountInWonPot.Rounded(2), 0);                
                return;
            }

            // Chip motion runs only when the new bet is nonzero and differs from the old one. If
            // there was no old bet, the whole bet animates in. Otherwise only the difference
            // moves: old 2 and new 6 gives chipsToMove 4.
            if (!curState.BetAmount.IsAlmostZero() && !curState.BetAmount.IsAlmostEqual(prevState.BetAmount))
            {
                if (prevState.BetAmount.IsAlmostZero())
                {
                    ChipsAnimated();
                }
                else
                {
                    double chipsToMove = curState.BetAmount - prevState.BetAmount;
                    // SetBetAmount(prevState) sets the shown bet back to the old value and passes
                    // the change it made. For example, if 6 is shown it resets to 2 and passes -4,
                    // so the view can count the bet back up while the extra chips move.
                    ExtraChipsAnimated(chipsToMove, SetBetAmount(prevState));
                }
            }

            // Shows the action label only for the seat that acted last in the new state.
            if (curState.DidActionLast)
                ActionAnimated(curState.LastActionType);

            // Fires on any change of the active flag, in either direction.
            if (curState.IsActive != prevState.IsActive)
                IsActiveAnimated();

            // Fires only when the seat becomes folded, not when it stays folded.
            if (curState.IsFolded && !prevState.IsFolded)
                FoldAnimated();
        }

        /// <summary>
        /// Here prevState is the state being left and curState is the earlier state returned to, as
        /// the fold check below shows. Leaving a final state plays nothing.
        /// </summary>
        public void AnimateStateSwitchToPrevious(ReplayerSeatState prevState, ReplayerSeatState curState)
        {
            if (prevState.ParentHandState.IsFinalState)
                return;

            // Leaving a board-dealing state means the bets were gathered into the pot. A nonzero
            // bet in the earlier state therefore animates back out from the pot's start point.
            if (prevState.ParentHandState.IsBoardDealingState)
            {
                if (!curState.BetAmount.IsAlmostZero())
                    ChipsToPotBackAnimated(ParentHandViewModel.PotChipsStartPoint);
            }
            else if (!curState.BetAmount.IsAlmostEqual(prevState.BetAmount))
            {
                // If the earlier state has no bet, the shown bet is first set back to the bet of
                // the state being left. This gives the chips that then animate back to the seat
                // something to show.
                if (curState.BetAmount.IsAlmostZero())
                {
                    SetBetAmount(prevState);
                    ChipsBackAnimated();
                }
                else
                {
                    // If both bets are nonzero, only the difference moves: leaving 6 for 2 gives
                    // -4. No shown-bet change is passed.
                    double chipsToMove = curState.BetAmount - prevState.BetAmount;
                    ExtraChipsBackAnimated(chipsToMove, 0);
                }
            }

            if (prevState.DidActionLast)
                ActionAnimated(prevState.LastActionType);

            // Fires only when the seat goes from folded back to not folded.
            if (!curState.IsFolded && prevState.IsFolded)
                FoldBackAnimated();

            if (curState.IsActive != prevState.IsActive)
                IsActiveAnimated();
        }

        /// <summary>
        /// The profile gives positions as fractions of the replayer size. For example, an X of 0.25
        /// at width 800 becomes 200 pixels. If the profile has no ReplayerSeatPositionData for this
        /// seat and table size, nothing changes.
        /// </summary>
        public void Arrange(Size replayerSize, ReplayerProfile profile, int tableSize, dalbeRel.PokerGames game)
        {
            if (profile.GetSeatData(SeatNmb, tableSize) is ReplayerSeatPositionData seatData)
            {
                SeatBounds = new RectViewModel(new Rect(seatData.SeatPosition.X * replayerSize.Width,
                    seatData.SeatPosition.Y * replayerSize.Height,
                    profile.SeatWidth * replayerSize.Width, profile.SeatHeight * replayerSize.Height));

                HiddenCards = new ObservableCollection<ReplayerCardViewModel>();

                // Omaha games take each hidden card's point from GetHiddenOmahaCardsPoint. Other
                // games index HiddenHoldemCards, which must hold at least PocketCardsCount points.
                // Card height is width times HeightToWidthRatio, and both scale by the replayer
                // width, so the card keeps its aspect ratio at any window height.
                if (game.IsOmahaFamily())
                    for (int i = 0; i < game.PocketCardsCount(); i++)
                    {
                        Point cardPoint = seatData.GetHiddenOmahaCardsPoint(i);
                        HiddenCards.Add(new ReplayerCardViewModel
                        {
                            IsHidden = true,
                            Bounds = new Rect(cardPoint.X * replayerSize.Width, cardPoint.Y * replayerSize.Height,
                                profile.HiddenHoldemCardWidth * replayerSize.Width, profile.HiddenHoldemCardWidth * DataView.CardView.HeightToWidthRatio * replayerSize.Width)
                        });
                    }
                else
                    for (int i = 0; i < game.PocketCardsCount(); i++)
                        HiddenCards.Add(new ReplayerCardViewModel
                        {
                            IsHidden = true,
                            Bounds = new Rect(seatData.HiddenHoldemCards[i].X * replayerSize.Width, seatData.HiddenHoldemCards[i].Y * replayerSize.Height,
                                profile.HiddenHoldemCardWidth * replayerSize.Width, profile.HiddenHoldemCardWidth * DataView.CardView.HeightToWidthRatio * replayerSize.Width)
                        });

                // Face-up cards are built only when the pocket cards are known. PocketCards must
                // then hold at least as many cards as the game deals.
                if (PocketCards != null)
                {
                    VisibleCards = new ObservableCollection<ReplayerCardViewModel>();

                    if (game.IsOmahaFamily())
                        for (int i = 0; i < game.PocketCardsCount(); i++)
                        {
                            Point cardPoint = seatData.GetShownOmahaCardsPoint(i);
                            VisibleCards.Add(new ReplayerCardViewModel
                            {
                                Bounds = new Rect(cardPoint.X * replayerSize.Width, cardPoint.Y * replayerSize.Height,
                                profile.VisibleHoldemCardWidth * replayerSize.Width, profile.VisibleHoldemCardWidth * DataView.CardView.HeightToWidthRatio * replayerSize.Width),
                                Card = PocketCards[i]
                            });
                        }
                    else
                        for (int i = 0; i < game.PocketCardsCount(); i++)
                            VisibleCards.Add(new ReplayerCardViewModel
                            {
                                Bounds = new Rect(seatData.ShownHoldemCards[i].X * replayerSize.Width, seatData.ShownHoldemCards[i].Y * replayerSize.Height,
                                profile.VisibleHoldemCardWidth * replayerSize.Width, profile.VisibleHoldemCardWidth * DataView.CardView.HeightToWidthRatio * replayerSize.Width),
                                Card = PocketCards[i]
                            });
                }
                else
                {
                    VisibleCards = null;
                }

                DealerChipPoint = seatData.DealerChipPosition.Scale(replayerSize.Width, replayerSize.Height);

                // The font scales with width against a 700-pixel base, with a floor of 11 and a
                // ceiling of the profile size. With a profile size of 14 at width 350, the scaled
                // size is 7, which rises to 11. If the profile size is below 11, the Min returns
                // the profile size.
                NicknameFontSize = Math.Min(profile.NicknameFontSize, Math.Max(11, profile.NicknameFontSize * replayerSize.Width / 700));
                StacksizeFontSize = Math.Min(profile.StacksizeFontSize, Math.Max(11, profile.StacksizeFontSize * replayerSize.Width / 700));
                // The action font is 18 at 700 pixels and is clamped between 14 and 18. At width
                // 560 it is 18*560/700 = 14.4.
                ActionFontSize = Math.Min(18, Math.Max(14, 18 * replayerSize.Width / 700));

                // The position font follows the stack font but is capped at 12.
                PositionFontSize = Math.Min(StacksizeFontSize, 12);
                StacksizeForeground = profile.StacksizeForeground;

                ChipWidth = replayerSize.Width * profile.ChipWidth;
                // The chip width is a fraction of the replayer width. The scaled chip corner is
                // then offset by minus one chip width on the Y axis.
                ChipsLeftBottomCorner = seatData.ChipsLeftBottomCorner.Scale(replayerSize.Width, replayerSize.Height).Shift(0, -ChipWidth);

                ColorMarkerTopLeft = seatData.ColorMarkerTopLeft.Scale(replayerSize.Width, replayerSize.Height);
            }
        }

        /// <summary>
        /// These let other code raise the events. Unlike the direct raises above, they do nothing
        /// when no handler is attached.
        /// </summary>
        public void RaiseChipsToPotAnimated(Point potCenter) => ChipsToPotAnimated?.Invoke(potCenter);
        public void RaiseExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount) => ExtraChipsBackAnimated?.Invoke(deltaChipsAmount, deltaBetAmount);

        public override string ToString()
        {
            // Formats as the nickname, the stack in parentheses, then the bet, for example
            // "Player1 (100): 2".
            return $"{Nickname} ({Stacksize}): {BetAmount}";
        }
    }
}
