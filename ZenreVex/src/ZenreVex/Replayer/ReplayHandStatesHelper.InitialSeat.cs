using System.Linq;
using ZenreVex.Config;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.Replayer
{
    public partial class ReplayHandStatesHelper
    {
        /// <summary>
        /// A seat as the hand is dealt: the ante paid, the blind or straddle posted in front of
        /// the player (its bet) and taken from his stack, his cards shown as the replayer's options
        /// say, and the turn with the first player to act. SeatNmb counts from 0.
        /// </summary>
        private static ReplayerSeatState GetInitialSeatState(PlayerState player, HandRecord hand, ReplayerHandState firstState, string nicknameOnPrefSeat)
        {
            var stack = player.Stack - (player.IsSittingOut ? 0 : hand.Ante);
            var posted = (player.PostedBigBlind || player.PostedBigBlindOutOfQueue ? hand.BigBlindAmount : 0)
                         + (player.PostedSmallBlind || player.PostedSmallBlindOutOfQueue ? hand.SmallBlindAmount : 0)
                         + (player.PostedStraddle ? hand.Straddle?.FirstStraddle ?? 0 : 0);
            posted = System.Math.Min(posted, stack);
            var firstAction = hand.StreetList.FirstOrDefault()?.Actions.FirstOrDefault();
            var isCardsVisible = player.PocketCards != null && (player.Nickname == nicknameOnPrefSeat
                ? ConfigReplayer.I.ShowHerosCards
                : ConfigReplayer.I.ShowOpponentsCards);
            return new ReplayerSeatState
            {
                ParentHandState = firstState,
                Player = player,
                Nickname = player.Nickname,
                SeatNmb = player.SeatNumber - 1,
                IsDealer = player.IsDealer,
                PocketCards = player.PocketCards,
                IsCardsVisible = isCardsVisible,
                IsCardsHidden = !isCardsVisible && !player.IsSittingOut,
                IsFolded = player.IsSittingOut,
                IsActive = firstAction != null && firstAction.Nickname == player.Nickname,
                LastActionType = posted > 0 ? ActionTypes.Post : ActionTypes.Undefined,
                InitialStacksizeOnStreet = stack,
                Stacksize = stack - posted,
                StacksizeInBB = (stack - posted) / hand.PlayerPool.BigBlindAmount,
                BetAmount = posted,
                BetAmountInBB = posted / hand.PlayerPool.BigBlindAmount
            };
        }
    }
}
