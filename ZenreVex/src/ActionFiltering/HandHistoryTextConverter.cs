/*
 * Renders a LiveHandActions record as plain hand-history text. The header gives the date, game id,
 * blinds, table, game type and size. Seat, ante, blind, straddle and dealt-card lines follow, then
 * one line per live action in order, with a street header on each deal and a summary block. All
 * amounts use invariant culture, so the decimal separator is always '.'. The current street and
 * the latest board are carried across the action loop and reused by the summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using dalbeRel;
using ZenreVex.Common;
using JalriVo;
using static JalriVo.Common.StringExtensions;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;

namespace ActionFiltering
{
    public class HandHistoryTextConverter : ILiveActionHhConverter
    {
        /// <summary>
        /// Written directly before the table name in the Game ID line, e.g. sign "#" and table
        /// "Alpha" give "#Alpha".
        /// </summary>
        private readonly string _formatterSign;

        public HandHistoryTextConverter(string formatterSign)
        {
            _formatterSign = formatterSign;
        }

        public StringBuilder Convert(LiveHandActions liveHandActions)
        {
            var handHistory = new StringBuilder();

            StartHandLive startHand = liveHandActions.StartHandLive;

            string GetDollars(double d) => d.ToStringInv();

            // The start date is also used for the closing "Game ended at" line.
            handHistory.AppendLine($"Game started at: {startHand.Date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)}");
            handHistory.AppendLine($"Game ID: {startHand.GameNumber} {GetDollars(startHand.SBAmount)}/{GetDollars(startHand.BBAmount)} {_formatterSign}{startHand.TableName} ({(startHand.IsOmaha ? "Omaha" : "Hold'em")}) {startHand.TableSize}-max");

            handHistory.AppendLine($"Seat {startHand.GetDealerSeatNmb()} is the button");

            foreach (PlayerSeatInfoLive player in startHand.Seats)
            {
                handHistory.AppendLine($"Seat {player.SeatNmb}: {player.Nickname} ({player.Stacksize.ToStringInv()}).");
            }

            // Every seated player gets the same ante line; the ante is formatted with
            // ToString(InvariantCulture) rather than ToStringInv.
            if (startHand.Ante > 0)
            {
                foreach (PlayerSeatInfoLive player in startHand.Seats)
                {
                    handHistory.AppendLine($"Player {player.Nickname} ante ({startHand.Ante.ToString(CultureInfo.InvariantCulture)})");
                }
            }

            handHistory.AppendLine($"Player {startHand.GetSmallBlind().Nickname} has small blind ({startHand.SBAmount.ToStringInv()})");
            handHistory.AppendLine($"Player {startHand.GetBigBlind().Nickname} has big blind ({startHand.BBAmount.ToStringInv()})");

            if (startHand.HasStraddle)
            {
                handHistory.AppendLine($"Player {startHand.GetStraddlePoster().Nickname} straddle ({startHand.Straddle.ToStringInv()})");
            }

            // A hero with known cards gets them split into 2-character cards, e.g. "AhKd" gives
            // [Ah] then [Kd], reading 8 characters for Omaha. Any other player, or a hero with
            // null cards, gets two or four hidden "received a card" lines. Omaha here is read from
            // liveHandActions, while the header reads startHand.
            foreach (PlayerSeatInfoLive player in startHand.Seats)
            {
                if (player.IsHero && player.PocketCards != null)
                {
                    handHistory.AppendLine($"Player {player.Nickname} received card: [" + player.PocketCards.Substring(0, 2) + "]");
                    handHistory.AppendLine($"Player {player.Nickname} received card: [" + player.PocketCards.Substring(2, 2) + "]");
                    if (liveHandActions.IsOmaha)
                    {
                        handHistory.AppendLine($"Player {player.Nickname} received card: [" + player.PocketCards.Substring(4, 2) + "]");
                        handHistory.AppendLine($"Player {player.Nickname} received card: [" + player.PocketCards.Substring(6, 2) + "]");
                    }
                }
                else
                {
                    handHistory.AppendLine($"Player {player.Nickname} received a card.");
                    handHistory.AppendLine($"Player {player.Nickname} received a card.");
                    if (liveHandActions.IsOmaha)
                    {
                        handHistory.AppendLine($"Player {player.Nickname} received a card.");
                        handHistory.AppendLine($"Player {player.Nickname} received a card.");
                    }
                }
            }

            // summaryFlop holds the full board of the most recent deal, so at the end it is the
            // final board; it stays null when no deal occurs and the summary then prints no Board
            // line.
            Streets street = Streets.Preflop;
            string summaryFlop = null;

            var foldedNicknames = new List<string>();

            foreach (ILiveAction action in liveHandActions.Actions)
            {
                if (action is DealLive dealAction)
                {
                    street = dealAction.Street;
                    // The enum name is uppercased, e.g. Streets.Turn gives "*** TURN ***".
                    string streetLine = $"*** {street.ToString().ToUpper()} ***";

                    // The flop prints the whole board. The turn prints the flop board plus the new
                    // cards, e.g. "[Ah Kd 2c] [7s]". Every other street prints the turn board plus
                    // the new cards.
                    if (street == Streets.Flop)
                    {
                        streetLine += $": [{dealAction.Board.Abbreviation.SplitCards(" ")}]";
                    }
                    else if (street == Streets.Turn)
                    {
                        streetLine += $": [{dealAction.FlopBoard.Abbreviation.SplitCards(" ")}] [{string.Join(" ", dealAction.StreetCards)}]";
                    }
                    else
                    {
                        streetLine += $": [{dealAction.TurnBoard.Abbreviation.SplitCards(" ")}] [{string.Join(" ", dealAction.StreetCards)}]";
                    }

                    handHistory.AppendLine(streetLine);
                    summaryFlop = dealAction.Board.Abbreviation;
                }
                else if (action is ActionLive actionLive)
                {
                    // The verb is the lowercased enum name plus "s", e.g. Call gives "calls" and
                    // Raise gives "raises".
                    string playerLine = $"Player {startHand.GetNickname(actionLive.SeatNmb)} {actionLive.Type.ToString().ToLower()}s";
                    // An amount is added only when present and not within 0.00001 of zero; a raise
                    // prints RaiseAmountDifference instead of Amount.
                    if (actionLive.Amount.HasValue && !actionLive.Amount.Value.IsAlmostZero(0.00001))
                    {
                        playerLine += $" ({(actionLive.Type == JalriVo.ActionType.Raise ? actionLive.RaiseAmountDifference.Value.ToStringInv() : actionLive.Amount.Value.ToStringInv())})";
                    }
                    handHistory.AppendLine(playerLine);
                    if (actionLive.Type == JalriVo.ActionType.Fold)
                    {
                        foldedNicknames.Add(startHand.GetNickname(actionLive.SeatNmb));
                    }
                }
                else if (action is SummaryLive summary)
                {
                    // The lifted comparison drops null ReturnedBet values, leaving positive
                    // refunds, each printed as an "Uncalled bet" line.
                    foreach (SummaryPlayerInfoLive sp in summary.SummaryPlayerInfos.Where(x => x.ReturnedBet > 0))
                    {
                        if (sp.ReturnedBet.HasValue && !sp.ReturnedBet.Value.IsAlmostZero(0.00001))
                        {
                            handHistory.AppendLine($"Uncalled bet ({sp.ReturnedBet.Value.ToString(CultureInfo.InvariantCulture)}) returned to {startHand.GetNickname(sp.SeatNmb)}");
                        }
                    }
                    handHistory.AppendLine("------ Summary ------");
                    // Rake is always written as 0.
                    handHistory.AppendLine($"Pot: {summary.FinalPot.ToStringInv()}. Rake 0");

                    if (summaryFlop != null)
                    {
                        handHistory.AppendLine($"Board: [{summaryFlop.SplitCards(" ")}]");
                    }

                    // Each seat gets one summary line, prefixed with "*" for the hero, showing
                    // cards whenever PocketCards is known. Collects is the seat's PotWon, or 0
                    // when the summary has no entry for it; Bets and Wins are always 0.
                    foreach (PlayerSeatInfoLive seat in startHand.Seats)
                    {
                        string str = null;
                        if (seat.IsHero)
                        {
                            str += "*";
                        }
                        if (seat.PocketCards != null)
                        {
                            str += $"Player {seat.Nickname} shows: [{seat.PocketCards.SplitCards(" ")}].";
                        }
                        else
                        {
                            str += $"Player {seat.Nickname} doesn't show cards.";
                        }

                        str += $" Bets: 0. Collects: {(summary.FindPlayerInfo(seat.SeatNmb)?.PotWon ?? 0).ToString(CultureInfo.InvariantCulture)}. Wins: 0";
                        handHistory.AppendLine(str);
                    }
                }
            }

            handHistory.AppendLine($"Game ended at: {startHand.Date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)}");

            return handHistory;
        }
    }
}
