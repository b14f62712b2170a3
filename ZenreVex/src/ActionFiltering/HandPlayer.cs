using System.Collections.Generic;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// A player as the live hand remembers him: stack behind, chips in on this street, last action.
    /// </summary>
    public class HandPlayer
    {
        public PlayerInfo LiveSeat;
        public double Stack;
        public double StreetAmount;
        public ActionTypes? ActionType;
        public ActionTypes? ResultActionType;
        public bool HasActed;
        public bool IsFolded;
        public string Hand;

        /// <summary>
        /// The screen showed this player in this seat.
        /// </summary>
        public bool IsSeatingVerified;

        /// <summary>
        /// The seat as the table shows it: who sits there and whether he sits out.
        /// </summary>
        public HandPlayerStatus State = new HandPlayerStatus();
        private bool _isVerified;

        /// <summary>
        /// The stack after the hand's result, once known.
        /// </summary>
        public double? Stacksize;

        /// <summary>
        /// The stack after the hand's result, or the stack left in front of the player while it is not known.
        /// </summary>
        public double FinalStack => Stacksize ?? Stack;

        /// <summary>
        /// The chips the player must add to match the street's highest amount, at most his stack.
        /// </summary>
        public double NeedCallAmount;

        public HandPlayer()
        {
        }

        public HandPlayer(PlayerInfo info)
        {
            LiveSeat = info;
        }


        public PlayerInfo Player => LiveSeat;
        public double Amount => StreetAmount;

        /// <summary>
        /// The player's action on this street as a frame's result action shows it; null until he acts.
        /// </summary>
        public ActionTypes? FaceType => ResultActionType;

        public ZenreVex.IPocketCards PocketCards
        {
            get => ZenreVex.Common.StringExtensions.TryParsePocketCards(Hand);
            set => Hand = value?.AbbreviationAhJs;
        }

        public bool HasPocketCards() => Hand != null;
        public double StartStacksize => LiveSeat.InitialStack;

        /// <summary>
        /// What the player has put in on this street; null until he acts on it.
        /// </summary>
        public double? BetAmount => HasActed ? StreetAmount : (double?)null;

        public HandPlayerBets Bets => new HandPlayerBets { CurrentBetInHand = LiveSeat.InitialStack - Stack, CurrentBetOnStreet = StreetAmount };

        public HandPlayer Clone() => (HandPlayer)MemberwiseClone();
        public bool HasFinalStacksize() => Stacksize.HasValue;

        public App.Choices.PlayerId GetPlayerId() => LiveSeat?.PlayerInfoCommon;
        public void SetPlayerId(App.Choices.PlayerId playerId) => LiveSeat.PlayerInfoCommon = playerId;
        public void UpdatePlayer(App.Choices.PlayerId playerId) => SetPlayerId(playerId);
        public HandPlayerStatus GetStatus() => State;
        public bool IsVerified() => _isVerified;
        public void SetVerified(bool isVerified) => _isVerified = isVerified;

        public int GetSeatNumber() => LiveSeat.GetSeatNumber();
        public int GetSeatNmb() => GetSeatNumber();
        public double InitialStack => LiveSeat.InitialStack;
        public bool IsAllIn => Stack <= 1e-6;
        public bool IsInHand() => !IsFolded;
        public bool IsFold() => IsFolded;

        public override string ToString() => $"#{GetSeatNmb()} stack={Stack} in={StreetAmount} {ActionType}{(IsFolded ? " folded" : "")}";
    }
}
