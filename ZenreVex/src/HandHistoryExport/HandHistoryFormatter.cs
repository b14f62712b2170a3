/*
 * Renders a HandRecord as a plain-text history: a header with game, stakes and table, then seats,
 * antes, blinds and dealt cards, then one line per action under street headers. Complete hands add
 * returned bets, pot, board and a result line per player. Header and action amounts go through
 * ToStringInv and the dates through the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ActionFiltering;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;
using static JalriVo.Common.StringExtensions;
using Streets = dalbeRel.Streets;

namespace HandHistoryExport
{
    public class HandHistoryFormatter : FilenamePrefixBase
    {
        /// <summary>
        /// Inserted directly in front of the table name in the Game ID line.
        /// </summary>
        private readonly string tablePrefix;

        public HandHistoryFormatter(string prefix)
        {
            tablePrefix = prefix;
        }

        public override string FormatHandHistory(HandRecord hand)
        {
            StringBuilder hh = new StringBuilder();

            hh.AppendLine("Game started at: " + hand.DatePlayed.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));

            string gameName = null;

            // The first set flag among c.D, c.d, c.e, c.a and c.E names the game; if none is set,
            // gameName stays null and the Game ID line shows empty parentheses.
            if (hand.A().c.D)
            {
                gameName = "Holde'm";
            }
            else if (hand.A().c.d)
            {
                gameName = "6+ Holde'm (Trips Beats Straight)";
            }
            else if (hand.A().c.e)
            {
                gameName = "6+ Holde'm";
            }
            else if (hand.A().c.a)
            {
                gameName = "Omaha";
            }
            else if (hand.A().c.E)
            {
                gameName = "Omaha 5 Cards";
            }
            
            hh.AppendLine($"Game ID: {hand.GameNumber} {hand.A().SB.ToStringInv()}/{hand.A().BB.ToStringInv()} {tablePrefix}" +
                          $"{hand.TableName} ({gameName}) {hand.A().a}-max");
            hh.AppendLine($"Seat {hand.ButtonPlayer.SeatNumber} is the button");

            foreach (PlayerState player in hand.N)
            {
                hh.AppendLine($"Seat {player.SeatNumber}: {player.Nickname} ({player.Stack.ToStringInv()}).");
            }

            // A positive b() prints one ante line for every player, each showing the raw b() value
            // without ToStringInv.
            if (hand.b() > 0)
            {
                foreach (PlayerState player in hand.N)
                {
                    hh.AppendLine($"Player {player.Nickname} ante ({hand.b()})");
                }
            }

            hh.AppendLine($"Player {hand.SmallBlindPlayer.Nickname} has small blind ({hand.A().SB.ToStringInv()})");
            hh.AppendLine($"Player {hand.BigBlindPlayer.Nickname} has big blind ({hand.A().BB.ToStringInv()})");

            if (hand.E())
            {
                hh.AppendLine($"Player {hand.StraddlePlayer.Nickname} straddle ({hand.A().FirstStraddle.ToStringInv()})");
            }

            foreach (PlayerState player in hand.N)
            {
                // Hero cards are cut from AbbreviationAhJs in two-character slices, two lines at
                // first and two more when PocketCardsCount is 4; every other player gets the same
                // number of placeholder lines.
                if (player.IsHero && player.PocketCards != null)
                {
                    hh.AppendLine($"Player {player.Nickname} received card: [{player.PocketCards?.AbbreviationAhJs.Substring(0, 2)}]");
                    hh.AppendLine($"Player {player.Nickname} received card: [{player.PocketCards?.AbbreviationAhJs.Substring(2, 2)}]");

                    if (hand.A().c.g().PocketCardsCount() == 4)
                    {
                        hh.AppendLine($"Player {player.Nickname} received card: [{player.PocketCards?.AbbreviationAhJs.Substring(4, 2)}]");
                        hh.AppendLine($"Player {player.Nickname} received card: [{player.PocketCards?.AbbreviationAhJs.Substring(6, 2)}]");
                    }
                } 
                else
                {
                    hh.AppendLine($"Player {player.Nickname} received a card.");
                    hh.AppendLine($"Player {player.Nickname} received a card.");
                    if (hand.A().c.g().PocketCardsCount() == 4)
                    {
                        hh.AppendLine($"Player {player.Nickname} received a card.");
                        hh.AppendLine($"Player {player.Nickname} received a card.");
                    }
                }
            }

            Streets street = Streets.Preflop;
            string boardCards = null;

            // street and boardCards persist across snapshots, so after the loop boardCards holds
            // the cards of the last non-preflop street for the summary.
            foreach (StreetSnapshot streetSnapshot in hand.StreetList)
            {
                street = streetSnapshot.Street;

                if (street != Streets.Preflop)
                {
                    string line = $"*** {street.ToString().ToUpper()} ***";

                    // The flop prints the whole board; turn and river print the board and then
                    // BoardStreetCard in its own brackets; any other street gets a bare header.
                    if (street == Streets.Flop)
                    {
                        line += $": [{streetSnapshot.Board.Cards.ToCardsString().SplitCards()}]";
                    }
                    else if (street == Streets.Turn)
                    {
                        line += $": [{streetSnapshot.Board.Cards.ToCardsString().SplitCards()}] [{streetSnapshot.BoardStreetCard}]";
                    }
                    else if (street == Streets.River)
                    {
                        line += $": [{streetSnapshot.Board.Cards.ToCardsString().SplitCards()}] [{streetSnapshot.BoardStreetCard}]";
                    }

                    hh.AppendLine(line);

                    boardCards = streetSnapshot.Board.Cards?.ToCardsString();
                }

                foreach (ActionInHand actionInHand in streetSnapshot.Actions)
                {
                    // The verb is the lower-cased type plus s, e.g. Raise gives raises; a nonzero
                    // amount is added, using AmountInvestedByAction for raises and Amount for the
                    // rest.
                    string line = $"Player {actionInHand.Nickname} {actionInHand.Type.ToString().ToLower()}s";

                    if (!actionInHand.Amount.IsAlmostZero())
                    {
                        line +=
                            $" ({(actionInHand.Type == ActionTypes.Raise ? actionInHand.AmountInvestedByAction.ToStringInv() : actionInHand.Amount.ToStringInv())})";
                    }

                    hh.AppendLine(line);
                }
            }

            // Partial hands end after the last action, with no returned bets, summary or end line.
            if (hand.SourceInfo.IsPartial == false)
            {
                // Filtered to positive ReturnedBet and then tested against almost-zero, so tiny
                // positive remainders print nothing.
                foreach (PlayerState player in hand.N.Where(p => p.ReturnedBet > 0))
                {
                    if (!player.ReturnedBet.IsAlmostZero())
                        hh.AppendLine("Uncalled bet (" + player.ReturnedBet.ToString(CultureInfo.InvariantCulture) + ") returned to " + player.Nickname);
                }

                hh.AppendLine("------ Summary ------");
                hh.AppendLine("Pot: " + hand.Pot.ToStringInv() + ". Rake 0");
                if (boardCards != null)
                    hh.AppendLine($"Board: [{boardCards.SplitCards()}]");

                foreach (PlayerState player in hand.N)
                {
                    string line = null;
                    if (player.IsHero)
                    {
                        // line starts as null and string concatenation treats null as empty, so
                        // only the hero's line begins with an asterisk.
                        line += "*";
                    }

                    if (player.PocketCards != null)
                    {
                        line += $"Player {player.Nickname} shows: [{player.PocketCards?.AbbreviationAhJs.SplitCards()}].";
                    }
                    else
                    {
                        line += $"Player {player.Nickname} doesn't show cards.";
                    }

                    if (player.AmountWon.IsLessZero())
                    {
                        // Bets is EffectiveStack minus ReturnedBet, e.g. 50 and 10 give 40; a
                        // negative AmountWon prints Loses with its absolute value, otherwise Wins.
                        line += $" Bets: {(player.EffectiveStack - player.ReturnedBet).Rounded(2)}. Collects: {player.PotWonAtShowdown.Rounded(2)}. Loses: {System.Math.Abs(player.AmountWon)}";
                    }
                    else
                    {
                        line += $" Bets: {(player.EffectiveStack - player.ReturnedBet).Rounded(2)}. Collects: {player.PotWonAtShowdown.Rounded(2)}. Wins: {player.AmountWon}";
                    }

                    hh.AppendLine(line);
                }

                // Prints DatePlayed again, the same value as the start line.
                hh.AppendLine("Game ended at: " + hand.DatePlayed.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture));
            }

            return hh.ToString();
        }
    }
}
