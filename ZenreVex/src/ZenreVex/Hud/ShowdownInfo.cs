using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using dalbeRel.Evaluation;
using HandModels;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The last showdown of a table as the HUD shows it: the board and the cards of every player
    /// that went to showdown with known cards, with each one's chance to win.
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
            if (playerCards.Count < 2)
                return;

            // Each seat's chance to win, in percent, on the board as it stood when the betting
            // ended: a hand all in before the river is shown as it was when the cards were turned.
            var lastBetStreet = hand.StreetList?.LastOrDefault(s => s.Actions.Count > 0)?.Street ?? Streets.Preflop;
            var equity = CalcEquityHelper.CalcEquity(new CalcEquityPars
            {
                PokerGame = hand.PokerGame,
                BoardCards = hand.GetBoardCardsForStreet(lastBetStreet),
                Trials = 20000,
                PlayerPars = playerCards.Select(p => new CalcEquityPlayerPars { Pockets = p.Position.Cards }).ToList()
            });
            for (int i = 0; i < playerCards.Count; i++)
                playerCards[i].Winrate = equity.PlayersResults[i].EquityInPercents;
        }

        public HandRecord GetHand() => hand;

        public Board GetBoard() => hand.Board;

        public List<ShowdownSeatState> GetPlayerCards() => playerCards;
    }
}
