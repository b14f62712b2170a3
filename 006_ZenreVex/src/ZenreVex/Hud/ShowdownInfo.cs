using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using HandModels;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The last showdown of a table as the HUD shows it: the board and the cards of every player
    /// that went to showdown with known cards.
    /// </summary>
    public class ShowdownInfo
    {
        private readonly HandRecord hand;
        private readonly List<ShowdownSeatState> playerCards;

        public ShowdownInfo(HandRecord hand)
        {
            this.hand = hand;
            playerCards = hand.Players
                .Where(p => p.GetWentToShowdown() && p.HasPocketCards)
                .Select(p => new ShowdownSeatState { SeatNumber = p.SeatNumber, Position = p.PocketCards, AdditionalTooltip = p.Nickname })
                .ToList();
        }

        public HandRecord GetHand() => hand;

        public Board GetBoard() => hand.Board;

        public List<ShowdownSeatState> GetPlayerCards() => playerCards;
    }
}
