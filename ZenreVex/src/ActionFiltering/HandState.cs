using System;
using System.Linq;
using dalbeRel;
using JalriVo;
using JalriVo.LiveActions;
using ZenreVex.Common;
using ZenreVex.Poker;
using Gurock.SmartInspect;

namespace ActionFiltering
{
    /// <summary>
    /// A live hand as built from its frames: the remembered players, the current street and the
    /// live actions extracted so far.
    /// </summary>
    public class HandState
    {
        public HandMemory HandMemory = new HandMemory();
        public HandInfo Info = new HandInfo();
        public App.Choices.GameTypeInfo GameType;
        public Streets CurrentStreet = Streets.Preflop;
        public LiveHandActions LiveActions = new LiveHandActions();
        public Gurock.SmartInspect.Session LiveHandSession;
        public bool ReadyToSend;
        public bool IsCompleted;
        public IntPtr TableHandle;

        /// <summary>
        /// Betting is over: the screen showed the result.
        /// </summary>
        public bool IsActionCompleted;
        public bool ShowdownCardsSent;
        public bool GameNumberIncremented;
        public FrameState FrameState;
        public VisualHintsExtractor VisualHints;

        /// <summary>
        /// The session closed this hand (its end was sent); it takes no further actions.
        /// </summary>
        public bool HandIsCompletedFromSession;
        public BoardState Community;
        public WinnerSeats WinnerSeats = new WinnerSeats();

        public HandPlayerList Players => new HandPlayerList(HandMemory?.GetPlayers());
        public HandSummary Summary => new HandSummary(Players);
        public ActionSequence ActionSequence => new ActionSequence(HandMemory);
        public Streets Street => CurrentStreet;
        public bool IsInProgress => !IsCompleted;

        /// <summary>
        /// The hand as a hand record, built from its live actions.
        /// </summary>
        public HandModels.HandRecord hlc() => HandModels.HandRecord.A(this);

        /// <summary>
        /// Every seat holds a known player.
        /// </summary>
        public bool AreSeatsKnown() => Players.Items.Count > 0 && Players.Items.All(p => p.GetPlayerId() != null && p.GetPlayerId().IsNotEmpty());

        /// <summary>
        /// True when a seat holds another player than in the given list, or the seats differ.
        /// </summary>
        public bool HasDifferentPlayers(HandPlayerList other)
        {
            if (other == null || other.Items.Count != Players.Items.Count)
                return true;
            return Players.Items.Any(p =>
            {
                var otherPlayer = other.FindBySeat(p.GetSeatNmb());
                return otherPlayer == null || !Equals(otherPlayer.GetPlayerId()?.ToString(), p.GetPlayerId()?.ToString());
            });
        }

        public InspectorViewerContext Log(InspectorViewerContext context)
        {
            context.StartGroup("HandState");
            context.AppendKeyValue("GameNumber", Info.GetGameNumber());
            context.AppendKeyValue("Street", CurrentStreet);
            context.AppendKeyValue("IsActionCompleted", IsActionCompleted);
            context.AppendKeyValue("IsCompleted", IsCompleted);
            foreach (var player in Players.Items)
                context.AppendKeyValue("Seat #" + player.GetSeatNmb(), player);
            return context;
        }

        /// <summary>
        /// The street's betting is closed and the next event is a deal.
        /// </summary>
        public bool IsStreetComplete() => IsBeginMode();

        /// <summary>
        /// Betting is over for good; the next events are shown cards and the summary.
        /// </summary>
        public bool IsLastState() => IsShowdown();

        public bool IsFinalStreet() => CurrentStreet == Streets.River;

        public ActionResolver FindNextPossibleActions(HandPlayer player) => GetActionResolver(player);

        /// <summary>
        /// The chips the player at the seat has put in during the hand so far.
        /// </summary>
        public double GetMyContribution(int seatNmb) => HandMemory.GetPlayerBySeatNmb(seatNmb).Bets.CurrentBetInHand;

        public void Add(ILiveAction action) => AddAction(action);

        /// <summary>
        /// A copy whose players and actions can change without touching this state; the hand's
        /// info is shared. With shareActions the copy adds its actions to this state's list.
        /// </summary>
        public HandState Clone(bool shareActions)
        {
            var clone = (HandState)MemberwiseClone();
            clone.HandMemory = HandMemory.Clone();
            if (!shareActions)
            {
                clone.LiveActions = new LiveHandActions
                {
                    StartHandLive = LiveActions.StartHandLive,
                    IsInitialIncompleteHand = LiveActions.IsInitialIncompleteHand,
                    Actions = LiveActions.Actions.ToList(),
                };
            }
            return clone;
        }

        /// <summary>
        /// The start of the hand for its live actions: table, stakes, and the players with the
        /// stacks they began the hand with.
        /// </summary>
        public StartHandLive ToStartHandLive()
        {
            App.Choices.TableSettings settings = Info.VariantInfo;
            BlindSettings blinds = settings.Blinds ?? new BlindSettings();
            App.Choices.GameTypeInfo gameType = settings.GameType ?? GameType;
            return new StartHandLive
            {
                RoomId = (int)settings.Room,
                GameNumber = Info.GetGameNumber(),
                Date = Info.GetDate(),
                IsTourney = gameType?.IsTourney == true,
                IsOmaha = gameType?.IsOmaha == true,
                IsLimit = gameType?.IsFixedLimit == true,
                IsZoom = gameType?.IsFast == true,
                IsCap = gameType?.IsCap == true,
                Currency = ToLiveCurrency(settings.Currency),
                TableName = settings.TableName ?? settings.TableId,
                TableSize = settings.TableSize,
                BBAmount = blinds.BigBlind,
                SBAmount = blinds.SmallBlind,
                Ante = blinds.Ante,
                Straddle = blinds.Straddles?.FirstStraddle ?? 0,
                Seats = HandMemory.GetPlayers().Select(p => p.LiveSeat).OrderBy(i => i.GetSeatNmb()).Select(i => new PlayerSeatInfoLive
                {
                    SeatNmb = i.GetSeatNmb(),
                    Nickname = i.GetNick(),
                    Stacksize = i.Stack,
                    IsDealer = i.IsDealer,
                    PocketCards = i.PocketCards,
                    PostedSmallBlind = i.IsSmallBlind(),
                    PostedBigBlind = i.IsBigBlind(),
                    PostedStraddle = i.IsStraddle(),
                    IsHero = Info.HasHero() && i.GetNick() == Info.GetHeroNick(),
                }).ToList(),
            };
        }

        private static Currency ToLiveCurrency(Currencies currency)
        {
            switch (currency)
            {
                case Currencies.Dollar: return Currency.Dollar;
                case Currencies.Euro: return Currency.Euro;
                case Currencies.Pound: return Currency.Pounds;
                default: return Currency.Chips;
            }
        }

        public bool IsReadyForSending() => ReadyToSend || LiveActions.Actions.Count > 0 || HandMemory?.GetPlayers().Count > 0;

        /// <summary>
        /// The street's betting is closed but the hand goes on to another street: the next event
        /// is a deal. Players all in before the river still have the board dealt to them.
        /// </summary>
        public bool IsBeginMode() => !IsShowdown() && IsStreetClosed();

        /// <summary>
        /// Betting is over for good: one player is left, or the river's betting is closed.
        /// </summary>
        public bool IsShowdown() => HandMemory.A() < 2 || (CurrentStreet == Streets.River && IsStreetClosed());

        /// <summary>
        /// Nobody is to act on the street: its betting is closed, or at most one player in the hand
        /// has chips behind and he owes no call.
        /// </summary>
        private bool IsStreetClosed()
        {
            if (HandMemory.GetNextPlayer() == null)
                return true;
            var withChips = HandMemory.GetPlayers().Where(p => p.IsInHand() && !p.IsAllIn).ToList();
            return withChips.Count < 2 && withChips.All(p => p.StreetAmount >= HandMemory.MaxStreetAmount - 1e-6);
        }

        /// <summary>
        /// Records an extracted live action and applies it: an action moves chips, a deal starts
        /// the next street, shown cards are remembered, a summary completes the hand.
        /// </summary>
        public void AddAction(ILiveAction action)
        {
            LiveActions.Actions.Add(action);
            switch (action)
            {
                case ActionLive actionLive:
                    HandMemory.Apply(actionLive);
                    break;
                case DealLive dealLive:
                    CurrentStreet = dealLive.Street;
                    Community = new BoardState { Board = dealLive.Board };
                    HandMemory.NextStreet();
                    break;
                case ShowedCardsLive showedCards:
                    var player = HandMemory.GetPlayerBySeatNmb(showedCards.SeatNmb);
                    if (player != null)
                        player.Hand = showedCards.PoketCards;
                    break;
                case SummaryLive _:
                    IsCompleted = true;
                    break;
            }
        }

        /// <summary>
        /// The actions open to the player now: fold, call or raise when he faces more chips than he
        /// has in, else check or bet; amounts are ranges for the resolver to narrow.
        /// </summary>
        public ActionResolver GetActionResolver(HandPlayer player)
        {
            var resolver = new ActionResolver();
            double max = HandMemory.MaxStreetAmount;
            double toCall = Math.Min(max - player.StreetAmount, player.Stack);
            double allIn = player.StreetAmount + player.Stack;
            if (toCall > 1e-6)
            {
                resolver.AddAction(new ActionPossible(player, ActionTypes.Fold) { AmountPossibleRange = Range.FromPoint(0), AmountOfBetPossibleRange = Range.FromPoint(player.StreetAmount) });
                resolver.AddAction(new ActionPossible(player, ActionTypes.Call) { AmountPossibleRange = Range.FromPoint(toCall), AmountOfBetPossibleRange = Range.FromPoint(player.StreetAmount + toCall) });
                if (player.Stack > toCall + 1e-6)
                    resolver.AddAction(new ActionPossible(player, ActionTypes.Raise) { AmountPossibleRange = new Range(toCall, player.Stack), AmountOfBetPossibleRange = new Range(max, allIn) });
            }
            else
            {
                resolver.AddAction(new ActionPossible(player, ActionTypes.Check) { AmountPossibleRange = Range.FromPoint(0), AmountOfBetPossibleRange = Range.FromPoint(player.StreetAmount) });
                var open = max > 1e-6 ? ActionTypes.Raise : ActionTypes.Bet;
                resolver.AddAction(new ActionPossible(player, open) { AmountPossibleRange = new Range(0, player.Stack), AmountOfBetPossibleRange = new Range(player.StreetAmount, allIn) });
            }
            return resolver;
        }
    }
}
