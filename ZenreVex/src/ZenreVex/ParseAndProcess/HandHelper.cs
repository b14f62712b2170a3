/*
 * Builds processed partial copies of a hand record and settles who wins what at the end of a hand.
 * Each partial-hand method rebuilds a fresh record from the source hand's Origin, trims it, and
 * runs Process with the caller's IRegHelper or the shared static one. CalcAmountWon starts every
 * player at their uncalled bet minus their investment. It then pays the pot to the single
 * remaining player, or pays each side pot from CalcSidePots to its best-ranked pretenders. It
 * finishes by checking that the net amounts sum to zero when there is no rake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Choices;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Helpers;
using HandModels;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.ParseAndProcess
{
    public class HandHelper
    {
        /// <summary>
        /// Resolved once, when the type is first used, and used by every method whose iRegHelper
        /// argument is null.
        /// </summary>
        private static readonly IRegHelper RegHelper = Workflow.Get<IRegHelper>();

        /// <summary>
        /// Passing -1 resets the copy to its initial state. Any index of 0 or more keeps the
        /// streets up to lastStreet and then the actions of that street up to that index. Values
        /// below -1 leave the copy untrimmed.
        /// </summary>
        public static HandRecord GetPartialHandProcessed(HandRecord hand, int lastActionIndex, Streets lastStreet, IRegHelper iRegHelper = null)
        {
            // Rebuilding from Origin keeps the trimming below from changing the caller's hand.
            var handCopy = HandRecord.A(hand.Origin);

            if (lastActionIndex == -1)
                handCopy.ResetToInitialState();
            else if (lastActionIndex >= 0)
            {
                // The street is cut before the action lookup, and ElementAt throws if
                // lastActionIndex is past the end of that street's actions.
                handCopy.CutAfterStreet(lastStreet);
                handCopy.CutAfterAction(handCopy.GetStreet(lastStreet).Actions.ElementAt(lastActionIndex));
            }

            handCopy.Process(iRegHelper ?? RegHelper);
            return handCopy;
        }

        public static HandRecord GetPartialHandAfterDeal(HandRecord hand, Streets lastStreet, IRegHelper iRegHelper = null)
        {
            var handCopy = HandRecord.A(hand.Origin);
            handCopy.CutAfterStreet(lastStreet);
            // Keeps lastStreet itself, for example its dealt cards, but drops every action on it.
            handCopy.GetStreet(lastStreet).Actions.Clear();
            handCopy.Process(iRegHelper ?? RegHelper);
            return handCopy;
        }

        public static HandRecord GetHandInInitialStateProcessed(HandRecord hand, IRegHelper iRegHelper = null)
        {
            var handCopy = HandRecord.A(hand.Origin);
            handCopy.ResetToInitialState();
            // Flags the reset copy as partial before processing.
            handCopy.IsPartial = true;
            handCopy.Process(iRegHelper ?? RegHelper);
            return handCopy;
        }

        /// <summary>
        /// Pairs a showdown player with the capped pot total they can contest, which CalcSidePots
        /// uses to order players into side pots.
        /// </summary>
        private class PlayerShare
        {
            public AmountWonCalcPlayerPars Player;
            public double Share;
        }

        public static AmountWonCalcResult CalcAmountWon(AmountWonCalcPars pars)
        {
            // Standard rooms take rake in cash games, so that combination is rejected before any
            // work is done.
            if (pars.Room.IsStandardRoom() && pars.IsCash)
                throw new NotImplementedException("CalAmountWon is not implemented cash games in the room with rake");

            if (pars.HasShowdown && pars.Board.Street != Streets.River)
                throw new InvalidOperationException("Board is invalid");

            // Each player starts with a net loss of the chips put in, less any uncalled bet. For
            // example, 40 invested with 10 uncalled gives -30.
            var result = new AmountWonCalcResult
            {
                PlayerResults = pars.Players.ToList(h => new AmountWonCalcPlayerResult
                {
                    SeatNmb = h.SeatNmb,
                    AmountWonInHand = -h.InvestmentInHand + h.UncalledBet
                })
            };

            if (pars.HasShowdown)
            {
                var winners = pars.Players
                    .Where(h => h.WentToShowdown)
                    .ToList();

                // Hand ranking needs pocket cards, and CalcSidePots returns null unless every
                // showdown player's cards are known, so this check comes first.
                foreach (var w in winners)
                    if (!w.IsPocketsCardsKnown)
                        throw new InvalidHandDataException($"Can't calculate amount won because player at seat #{w.SeatNmb} doesn't have known pocket cards at showdown."
                        );

                var boardCards = pars.Board.Cards;

                var sidePots = CalcSidePots(pars);
                foreach (var sidePot in sidePots)
                {
                    var pretenders = sidePot.Pretenders
                        .ToList(h => pars.GetPlayerPars(h));
                    var strengths = pretenders
                        .Select(h => HandEvaluationHelper.EvaluateHandRank(h.PocketCards.Cards, boardCards, pars.PokerGame))
                        .ToList();

                    var maxStrength = strengths.Max();
                    var winnerCount = strengths.Count(h => h == maxStrength);
                    var paidOut = 0d;
                    var winnersLeft = winnerCount;

                    // A pot of 10 with three tied winners pays 3.33, then 3.33, then 10 - 6.66 =
                    // 3.34 to the last winner.
                    for (var i = 0; i < pretenders.Count; i++)
                        if (strengths[i] == maxStrength)
                        {
                            var playerResult = result.GetPlayerResult(pretenders[i].SeatNmb);
                            // Each tied winner gets an even split rounded to cents, and the last
                            // winner takes what remains so the total paid out matches the pot.
                            var potCoverage = winnersLeft == 1 ? sidePot.PotSize - paidOut : Math.Round(sidePot.PotSize / winnerCount, 2);
                            paidOut += potCoverage;
                            winnersLeft--;
                            playerResult.AmountWonInHand += potCoverage;
                            playerResult.PotWon += potCoverage;

                            // A sole winner takes the whole pot, so the remaining pretenders need
                            // not be scanned.
                            if (winnerCount == 1)
                                break;
                        }
                }

                // A showdown player's returned bet is the part of their investment above the
                // largest investment of any other showdown player, floored at 0.
                foreach (var winner in winners)
                    result.GetPlayerResult(winner.SeatNmb).ReturnedBet = Math.Max(0, winner.InvestmentInHand - winners.NotEqual(winner).Max(h => h.InvestmentInHand));
            }
            else
            {
                // SingleOrDefault throws if more than one player is still in, and the null case
                // means everyone folded.
                var winner = pars.Players.SingleOrDefault(h => !h.IsFolded) ?? throw new InvalidHandDataException("All players folded");
                var potSize = pars.Players.Sum(h => h.InvestmentInHand - h.UncalledBet);

                var winnerResult = result.GetPlayerResult(winner.SeatNmb);
                winnerResult.PotWon += potSize;
                winnerResult.AmountWonInHand += potSize;

                // Here the excess is measured against all other players, folded ones included.
                winnerResult.ReturnedBet = Math.Max(0, winner.InvestmentInHand - pars.Players.NotEqual(winner).Max(h => h.InvestmentInHand));
            }

            var sum = result.PlayerResults.Sum(h => h.AmountWonInHand);
            // The tolerance of 1e-5 absorbs floating-point error from the cent rounding above.
            if (!pars.HasRake && !sum.IsAlmostZero(1e-5))
                throw new InvalidHandDataException($"AmounWon sum should be zero but was {sum}");

            return result;
        }

        /// <summary>
        /// Returns null when any showdown player's pocket cards are unknown. Otherwise it returns
        /// pots in ascending layers, each listing the nicknames that can win it.
        /// </summary>
        public static List<SidePotData> CalcSidePots(AmountWonCalcPars pars)
        {
            var stakes = pars.Stakes;
            var calcPars = pars.Players
                .Where(h => h.WentToShowdown)
                .ToList(h => new PlayerShare
                {
                    Player = h
                });

            if (calcPars.All(h => h.Player.IsPocketsCardsKnown))
            {
                var sidePots = new List<SidePotData>();
                var smallBlindTotal = pars.Players.Sum(h => h.PostedSmallBlindOutOfQueue ? stakes.Sb : 0);

                foreach (var calcPar in calcPars)
                {
                    // A player's share is every player's net investment, capped at this player's
                    // own net investment, with the out-of-queue small blind total added in each
                    // player's term.
                    var potCoverage = pars.Players.Sum(h => Math.Min(h.InvestmentInHand - h.UncalledBet, calcPar.Player.InvestmentInHand - calcPar.Player.UncalledBet) + smallBlindTotal)
                                          .RoundDeviation();

                    if (pars.HasRake)
                        throw new NotImplementedException("Hands with rake is not supported");

                    calcPar.Share = potCoverage;
                }

                // Sorting shares in ascending order lets each pot be stacked as the next layer on
                // top of the previous ones.
                calcPars.SortBy(h => h.Share);
                foreach (var calcPar in calcPars)
                {
                    // Shares of 30, 50 and 50 give a first pot of 30 for A. B then adds a pot of
                    // 20, and B is added to both pots. C's difference of 0 falls through to the
                    // walk below.
                    var newSidePotSize = (calcPar.Share - sidePots.Sum(h => h.PotSize)).RoundDeviation();

                    if (newSidePotSize > 0.01)
                    {
                        sidePots.Add(new SidePotData
                        {
                            PotSize = newSidePotSize,
                            Pretenders = new List<string>()
                        });

                        sidePots.ForEach(h => h.Pretenders.Add(calcPar.Player.Nickname));
                    }
                    else
                    {
                        // Walks the cumulative pot sizes (30, then 50) and adds the player to each
                        // layer their share covers, within 0.01.
                        var currSize = 0d;
                        foreach (var sidePot in sidePots)
                        {
                            currSize += sidePot.PotSize;
                            if (calcPar.Share > currSize || Math.Abs(currSize - calcPar.Share) < 0.01)
                                sidePot.Pretenders.Add(calcPar.Player.Nickname);
                            else
                                break;
                        }
                    }
                }

                foreach (var sidePot in sidePots)
                {
                    // The pot is judged on the board as of the earliest street on which one of its
                    // pretenders went all in. When no pretender has an all-in street, the minimum
                    // is 0 and Board stays null.
                    var streetMin = sidePot.Pretenders.Select(h => pars.GetPlayerPars(h).AllinStreet).Where(h => h.HasValue).MinOrDefault(h => (int)h.Value);
                    sidePot.Board = streetMin == 0 ? null : pars.Board.GetBoardOnStreet((Streets)streetMin);
                }

                return sidePots;
            }

            return null;
        }
    }

    public class AmountWonCalcResult
    {
        public List<AmountWonCalcPlayerResult> PlayerResults = new List<AmountWonCalcPlayerResult>();

        /// <summary>
        /// Throws if no result was created for that seat, for example a seat not among the players
        /// in the parameters.
        /// </summary>
        public AmountWonCalcPlayerResult GetPlayerResult(int seatNmb) =>
            PlayerResults.FirstOrDefault(h => h.SeatNmb == seatNmb) ?? throw new InvalidOperationException("Player at seatNmb not found");
    }

    public class AmountWonCalcPlayerPars
    {
        public string Nickname;
        public int SeatNmb;
        public IPocketCards PocketCards;
        /// <summary>
        /// Cards count as known exactly when PocketCards is not null.
        /// </summary>
        public bool IsPocketsCardsKnown => PocketCards != null;
        public double InvestmentInHand;
        public double UncalledBet;
        public bool IsFolded;
        public bool WentToShowdown;
        public bool PostedSmallBlindOutOfQueue;
        public Streets? AllinStreet;
    }

    public class AmountWonCalcPlayerResult
    {
        public double AmountWonInHand;
        /// <summary>
        /// Only filled in for winners, and never negative.
        /// </summary>
        public double ReturnedBet;
        public double PotWon;
        public int SeatNmb;

        public override string ToString() => $"Seat #{SeatNmb}: amountWon={AmountWonInHand}, returnedBet={ReturnedBet}, potWon={PotWon}";
    }
}
