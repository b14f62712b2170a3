/*
 * Builds replayer list rows from hand records by copying pot and showdown. It also adds the hero's
 * participation and winnings when the hero is found in the hand.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Parsing;
using HandModels;

namespace ZenreVex.Replayer.Helpers
{
    public class ReplayerHandListItemHelper
    {
        public static IEnumerable<ReplayerHandListItem> Convert(IEnumerable<HandRecord> hands, string heroname)
        {
            // The result is lazy, so each enumeration converts the hands again.
            return hands.Select(hand => Convert(hand, heroname));
        }
        
        public static ReplayerHandListItem Convert(HandRecord hand, string heroname)
        {
            var result = new ReplayerHandListItem
            {
                Hand = hand,
                FinalPot = hand.Pot,
                HasShowdown = hand.IsShowdown
            };
            PlayerState heroPlayer = hand.FindPlayer(heroname);
            if (heroPlayer != null)
            {
                // Participation is read from the player's IsTurn flag. Winnings are copied only
                // when it is true and otherwise stay at their default.
                result.HeroDidVpip = heroPlayer.IsTurn;
                if (heroPlayer.IsTurn)
                {
                    result.HeroAmountWon = heroPlayer.AmountWon;
                }
            }

            return result;
        }
    }
}
