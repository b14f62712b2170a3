using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What HandHelper.CalcAmountWon needs to share the pot of a finished hand.
    /// </summary>
    public class AmountWonCalcPars
    {
        public Rooms Room;
        public bool IsCash;
        public bool HasRake;
        public bool HasShowdown;
        public PokerGames PokerGame;
        public BlindSettings Stakes;
        public Board Board;
        public List<AmountWonCalcPlayerPars> Players = new List<AmountWonCalcPlayerPars>();

        public AmountWonCalcPlayerPars GetPlayerPars(string nickname) =>
            Players.FirstOrDefault(h => h.Nickname == nickname) ?? throw new InvalidOperationException("Player " + nickname + " not found");

        /// <summary>
        /// The pars of a live hand as it ended: a showdown when two players or more are still in the
        /// hand; what each put in is his starting stack less his stack now, and the part of it no
        /// other player matched is his uncalled bet. A player with no chips left went all in on the
        /// street of his last action (preflop when he never acted).
        /// </summary>
        public static AmountWonCalcPars FromHandStateLive(ActionFiltering.HandState hand)
        {
            var players = hand.Players.Items;
            bool hasShowdown = players.Count(p => p.IsInHand()) > 1;
            var street = Streets.Preflop;
            var lastActionStreets = new Dictionary<int, Streets>();
            foreach (var action in hand.LiveActions.Actions)
                if (action is JalriVo.DealLive deal) street = deal.Street;
                else if (action is JalriVo.ActionLive actionLive) lastActionStreets[actionLive.SeatNmb] = street;
            return new AmountWonCalcPars
            {
                Room = hand.Info.VariantInfo.Room,
                IsCash = !hand.Info.VariantInfo.GameType.IsTourney,
                PokerGame = hand.Info.VariantInfo.GameType.g(),
                Stakes = hand.Info.VariantInfo.Blinds,
                Board = hand.Community?.Board,
                HasShowdown = hasShowdown,
                Players = players.Select(p => new AmountWonCalcPlayerPars
                {
                    Nickname = p.LiveSeat.GetNick(),
                    SeatNmb = p.GetSeatNmb(),
                    PocketCards = p.PocketCards,
                    InvestmentInHand = p.Bets.CurrentBetInHand,
                    UncalledBet = Math.Max(0, p.Bets.CurrentBetInHand - players.Where(o => o != p).Select(o => o.Bets.CurrentBetInHand).DefaultIfEmpty(0).Max()),
                    AllinStreet = !p.IsAllIn ? (Streets?)null : lastActionStreets.TryGetValue(p.GetSeatNmb(), out var allinStreet) ? allinStreet : Streets.Preflop,
                    IsFolded = p.IsFolded,
                    WentToShowdown = hasShowdown && p.IsInHand()
                }).ToList()
            };
        }
    }
}
