/*
 * Holds one seat's state at a single step of a replayed hand: stack, bet, last action, cards and
 * display flags. Clone copies it for the next step, and the Set… methods change the copy in place
 * and return it so calls can be chained.
 */
using Common;
using ZenreVex.Parsing;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerSeatState : ICloneable<ReplayerSeatState>
    {
        /// <summary>
        /// Back-reference to the owning hand state; Clone does not copy it, so it must be set again
        /// through SetParenHandState.
        /// </summary>
        public ReplayerHandState ParentHandState;

        public string Nickname { get; set; }

        public int SeatNmb { get; set; }

        public double Stacksize { get; set; }

        public double StacksizeInBB { get; set; }

        public double BetAmount { get; set; }

        public double BetAmountInBB { get; set; }

        public ActionTypes LastActionType { get; set; }

        public bool DidActionLast { get; set; }



        public bool IsDealer { get; set; }

        public bool IsCardsVisible { get; set; }

        public bool IsCardsHidden { get; set; }

        public IPocketCards PocketCards { get; set; }

        public bool IsActive { get; set; }

        public bool IsFolded { get; set; }

        public PlayerState Player { get; set; }

        public double InitialStacksizeOnStreet;

        public double? EquityPercents { get; set; }

        public double AmountInWonPot { get; set; }

        public ActionInHand LastAction;

        public bool IsChipsReturnedAtEnd { get; set; }
        public string ColorMarker { get; set; }

        /// <summary>
        /// The copy is shallow: PocketCards, Player and LastAction are shared references.
        /// ParentHandState, EquityPercents, AmountInWonPot and IsChipsReturnedAtEnd are not copied
        /// and start at their defaults.
        /// </summary>
        public ReplayerSeatState Clone()
        {
            return new ReplayerSeatState()
            {
                Nickname = this.Nickname,
                SeatNmb = this.SeatNmb,
                Stacksize = this.Stacksize,
                StacksizeInBB = this.StacksizeInBB,
                BetAmount = this.BetAmount,
                BetAmountInBB = this.BetAmountInBB,
                LastActionType = this.LastActionType,
                DidActionLast = this.DidActionLast,
                IsDealer = this.IsDealer,
                IsCardsVisible = this.IsCardsVisible,
                IsCardsHidden = this.IsCardsHidden,
                PocketCards = this.PocketCards,
                IsActive = this.IsActive,
                IsFolded = this.IsFolded,
                Player = this.Player,
                InitialStacksizeOnStreet = this.InitialStacksizeOnStreet,
                LastAction = this.LastAction,
                ColorMarker = this.ColorMarker,
            };
        }

        /// <summary>
        /// Changes this instance rather than a copy and returns it, so a call can follow Clone
        /// directly.
        /// </summary>
        public ReplayerSeatState SetIsActive(bool value)
        {
            this.IsActive = value;
            return this;
        }
        public ReplayerSeatState SetDidActionLast(bool value)
        {
            this.DidActionLast = value;
            return this;
        }

        public ReplayerSeatState SetParenHandState(ReplayerHandState value)
        {
            this.ParentHandState = value;
            return this;
        }

        public override string ToString()
        {
            // Reads the nickname from Player rather than the Nickname property, so Player must be
            // set.
            return $"Seat {this.SeatNmb}:{Player.Nickname} ({this.Stacksize}) -" +
                $"> {this.BetAmount}";

        }
    }
}
