using System;
using System.Linq;
using dalbeRel;
using JalriVo;
using JalriVo.LiveActions;
using ZenreVex.Common;
using ZenreVex.Poker;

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

        public HandMemory hkr { get => HandMemory; set => HandMemory = value; }
        public HandInfo HandHistory { get => Info; set => Info = value; }
        public HandInfo hkq { get => Info; set => Info = value; }
        public HandPlayerList Players => new HandPlayerList(HandMemory?.GetPlayers());
        public Streets hku { get => CurrentStreet; set => CurrentStreet = value; }
        public Streets Street => CurrentStreet;
        public bool hkx { get => IsCompleted; set => IsCompleted = value; }
        public bool IsComplete { get => IsCompleted; set => IsCompleted = value; }
        public bool IsInProgress => !IsCompleted;

        /// <summary>
        /// The hand as a hand record, built from its live actions.
        /// </summary>
        public HandModels.HandRecord hlc() => HandModels.HandRecord.A(this);
        public IntPtr hkz { get => TableHandle; set => TableHandle = value; }

        public bool IsReadyForSending() => ReadyToSend || LiveActions.Actions.Count > 0 || HandMemory?.GetPlayers().Count > 0;

        /// <summary>
        /// The street's betting is closed but the hand goes on to another street: the next event
        /// is a deal.
        /// </summary>
        public bool IsBeginMode() => !IsShowdown() && HandMemory.GetNextPlayer() == null;

        /// <summary>
        /// Betting is over for good: one player is left, the river is closed, or at most one player
        /// can still put chips in and nobody owes a call.
        /// </summary>
        public bool IsShowdown()
        {
            if (HandMemory.A() < 2)
                return true;
            if (HandMemory.GetNextPlayer() != null)
                return false;
            return CurrentStreet == Streets.River || HandMemory.GetPlayers().Count(p => p.IsInHand() && !p.IsAllIn) < 2;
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
                resolver.AddAction(new m(player, ActionTypes.Fold) { Amount = Range.FromPoint(0), Total = Range.FromPoint(player.StreetAmount) });
                resolver.AddAction(new m(player, ActionTypes.Call) { Amount = Range.FromPoint(toCall), Total = Range.FromPoint(player.StreetAmount + toCall) });
                if (player.Stack > toCall + 1e-6)
                    resolver.AddAction(new m(player, ActionTypes.Raise) { Amount = new Range(toCall, player.Stack), Total = new Range(max, allIn) });
            }
            else
            {
                resolver.AddAction(new m(player, ActionTypes.Check) { Amount = Range.FromPoint(0), Total = Range.FromPoint(player.StreetAmount) });
                var open = max > 1e-6 ? ActionTypes.Raise : ActionTypes.Bet;
                resolver.AddAction(new m(player, open) { Amount = new Range(0, player.Stack), Total = new Range(player.StreetAmount, allIn) });
            }
            return resolver;
        }
    }
}
