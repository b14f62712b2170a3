/*
 * Builds hand-history text from a recorded live hand. It writes the header, the table line, the
 * seats, the blinds and antes, and the hero's hole cards. Then it walks the actions in order: each
 * deal writes a street header, each player action writes one line, and the summary writes returned
 * bets, the showdown, pot collections and one line per seat. While walking, it remembers folded
 * nicknames and the last board so the seat summary and the Board line can use them. Amounts use
 * the invariant culture, so the decimal mark is '.' on any machine.
 */
using JalriVo.LiveActions;
using JalriVo.Common;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JalriVo.HandHistoryConverter
{
    public class PokerStarsLiveHhConverter : ILiveActionHhConverter
    {
        /// <summary>
        /// When non-null, this is placed before the table name with an underscore, as in
        /// "prefix_table"; when null, the table name is printed alone.
        /// </summary>
        private readonly string _tableNamePrefix;

        public PokerStarsLiveHhConverter(string tableNamePrefix)
        {
            _tableNamePrefix = tableNamePrefix;
        }

        /// <summary>
        /// Throws InvalidOperationException when there is no start state, or when no seat is
        /// flagged as small blind, as big blind or, with a hero present, as hero.
        /// </summary>
        public StringBuilder Convert(LiveHandActions liveHandActions)
        {
            var ret = new StringBuilder();
            var sHand = liveHandActions.StartHandLive;

            if (sHand == null)
            {
                throw new InvalidOperationException("First state should be StartHandLive");
            }

            ret.Append($"PokerStars Hand #{sHand.GameNumber}:  Hold'em No Limit ({sHand.Currency.ToSymbol()}{sHand.SBAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)}/{sHand.Currency.ToSymbol()}{sHand.BBAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)} USD) - {sHand.Date.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}");
            // Seat numbers are zero-based internally and printed plus one, so dealer seat 2 prints
            // as "Seat #3".
            ret.Append($"\nTable '{(this._tableNamePrefix == null ? null : (this._tableNamePrefix + "_"))}{sHand.TableName}' {sHand.TableSize}-max Seat #{sHand.GetDealerSeatNmb() + 1} is the button");

            foreach (var seatInfo in sHand.Seats)
            {
                ret.Append($"\nSeat {seatInfo.SeatNmb + 1}: {seatInfo.Nickname} ({sHand.Currency.ToSymbol()}{seatInfo.Stacksize.ToString(System.Globalization.CultureInfo.InvariantCulture)} in chips)");
            }

            PlayerSeatInfoLive sbSeatInfoLive = sHand.Seats.First(x => x.PostedSmallBlind);
            ret.Append($"\n{sbSeatInfoLive.Nickname}: posts small blind {sHand.Currency.ToSymbol()}{sHand.SBAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            PlayerSeatInfoLive bbSeatInfoLive = sHand.Seats.First(x => x.PostedBigBlind);
            ret.Append($"\n{bbSeatInfoLive.Nickname}: posts big blind {sHand.Currency.ToSymbol()}{sHand.BBAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)}");

            // Every seat gets its own ante line, and only when the ante is positive.
            if (sHand.Ante > 0)
            {
                foreach (var playerSeatInfo in sHand.Seats)
                {
                    ret.Append($"\n{playerSeatInfo.Nickname}: posts the ante {sHand.Currency.ToSymbol()}{sHand.Ante.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                }
            }

            ret.Append("\n*** HOLE CARDS ***");

            if (sHand.HasHero)
            {
                // The ?? throw fires only when SplitCards returns null, which happens for an empty
                // card string.
                ret.Append($"\nDealt to {sHand.Hero.Nickname} [{sHand.Seats.First(x => x.IsHero).PocketCards.SplitCards()  ?? throw new InvalidOperationException("Hero don't have known pocket cards")}]");
            }

            // Street starts as the enum's zero value. lastBoard stays null until a deal arrives,
            // so a hand that ends preflop prints no Board line.
            Streets street = 0;
            string lastBoard = null;
            var foldPlayers = new List<string>();
            foreach (var action in liveHandActions.Actions)
            {
                if (action is DealLive dLive)
                {
                    var newStreet = dLive.Street;
                    street = newStreet;

                    // The enum name is upper-cased, so Flop prints "*** FLOP ***".
                    ret.Append($"\n*** {street.ToString().ToUpper()} ***");
                    if (street == Streets.Flop)
                    {
                        ret.Append($" [{dLive.Board.Abbreviation.SplitCards()}]");
                    }
                    else if (street == Streets.Turn)
                    {
                        // The previous board and the new cards go in separate brackets, for
                        // example "[Ah Kd 2c] [7s]"; any street other than Flop or Turn uses the
                        // turn board.
                        ret.Append($" [{dLive.FlopBoard.Abbreviation.SplitCards()}] [{string.Join(" ", dLive.StreetCards)}]");
                    }
                    else
                    {
                        ret.Append($" [{dLive.TurnBoard.Abbreviation.SplitCards()}] [{string.Join(" ", dLive.StreetCards)}]");
                    }

                    // Kept so the summary can reprint the final board.
                    lastBoard = dLive.Board.Abbreviation;
                }
                else if (action is ActionLive at)
                {
                    // The action enum name is lower-cased with an "s" added, so Call prints
                    // "calls" and Raise prints "raises".
                    ret.Append($"\n{liveHandActions.StartHandLive.GetPlayer(at.SeatNmb).Nickname}: {at.Type.ToString().ToLower()}s");

                    // An amount is printed only when present and not within 0.0001 of zero. For a
                    // raise with no RaiseAmountDifference, the total amount is printed as the
                    // increment.
                    if (at.Amount.HasValue && !at.Amount.Value.IsAlmostZero())
                    {
                        // A raise prints its increment, then the total: "raises $2 to $4".
                        ret.Append($" {sHand.Currency.ToSymbol()}{(at.Type == ActionType.Raise ? at.RaiseAmountDifference ?? at.Amount.Value : at.Amount.Value).ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                        if (at.Type == ActionType.Raise)
                        {
                            ret.Append($" to {sHand.Currency.ToSymbol()}{at.Amount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                        }
                    }

                    if (at.Type == ActionType.Fold)
                    {
                        // Folds are recorded by nickname, and the seat summary matches on
                        // nickname.
                        foldPlayers.Add(liveHandActions.StartHandLive.GetNickname(at.SeatNmb));
                    }
                }
                else if (action is SummaryLive summaryLive)
                {
                    // A null ReturnedBet fails the > 0 filter. The inner check also drops values
                    // below 0.0001.
                    foreach (var p in summaryLive.SummaryPlayerInfos.Where(x => x.ReturnedBet > 0))
                    {
                        if (p.ReturnedBet.HasValue && !p.ReturnedBet.Value.IsAlmostZero())
                        {
                            ret.Append($"\nUncalled bet ({sHand.Currency.ToSymbol()}{p.ReturnedBet.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}) returned to {liveHandActions.StartHandLive.GetNickname(p.SeatNmb)}");
                        }
                    }

                    // A show line is written only for players flagged HasShownCards, and only when
                    // the hand reached showdown.
                    if (summaryLive.HasShowdown)
                    {
                        ret.Append($"\n*** SHOW DOWN ***");
                        foreach (var p in summaryLive.SummaryPlayerInfos.Where(x => x.HasShownCards))
                        {
                            ret.Append($"\n{liveHandActions.StartHandLive.GetNickname(p.SeatNmb)}: shows [{p.ShownCards.SplitCards()}]");
                        }
                    }

                    foreach (var p in summaryLive.SummaryPlayerInfos.Where(x => x.PotWon.HasValue))
                    {
                        if (!p.PotWon.Value.IsAlmostZero())
                        {
                            ret.Append($"\n{liveHandActions.StartHandLive.GetNickname(p.SeatNmb)} collected {sHand.Currency.ToSymbol()}{p.PotWon.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)} from pot");
                        }
                    }

                    ret.Append($"\n*** SUMMARY ***");
                    // Rake is always printed as zero.
                    ret.Append($"\nTotal pot {sHand.Currency.ToSymbol()}{summaryLive.FinalPot.ToString(System.Globalization.CultureInfo.InvariantCulture)} | Rake {sHand.Currency.ToSymbol()}0");
                    if (lastBoard != null)
                    {
                        ret.Append($"\nBoard [{lastBoard.SplitCards()}]");
                    }

                    // Each seat takes the first matching case: shown cards (plus the amount won,
                    // if any), then collected, then folded. Otherwise only "Seat N:" is written.
                    foreach (var playerSeatInfo in sHand.Seats)
                    {
                        ret.Append($"\nSeat {playerSeatInfo.SeatNmb + 1}:");

                        var summaryPlayerInfo = summaryLive.FindPlayerInfo(playerSeatInfo.SeatNmb);
                        if (summaryPlayerInfo != null && summaryPlayerInfo.HasShownCards)
                        {
                            ret.Append($" {playerSeatInfo.Nickname} showed [{summaryPlayerInfo.ShownCards.SplitCards()}]");
                            if (summaryPlayerInfo.PotWon.HasValue)
                            {
                                ret.Append($" and won ({sHand.Currency.ToSymbol()}{summaryPlayerInfo.PotWon.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)})");
                            }
                        }
                        else if (summaryPlayerInfo != null && summaryPlayerInfo.PotWon != null)
                        {
                            ret.Append($" {playerSeatInfo.Nickname} collected ({sHand.Currency.ToSymbol()}{summaryPlayerInfo.PotWon.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)})");
                        }
                        else if (foldPlayers.Contains(playerSeatInfo.Nickname))
                        {
                            ret.Append($" {playerSeatInfo.Nickname} folded");
                        }
                    }
                }
            }

            // Lines are joined with "\n", with no trailing newline.
            return ret;
        }
    }
}
