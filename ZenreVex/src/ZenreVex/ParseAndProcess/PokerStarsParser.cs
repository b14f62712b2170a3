/*
 * Turns one text hand history, already split into lines, into either a full HandParseResult
 * (Parse) or a lighter HandLightParseResult (LightParse). Parse walks the lines top to bottom
 * through one StrokesReader. It reads the header for game type, stakes, tournament data and date,
 * then the table line, the seat lines, the blind posts, the hero cards, the actions by street, the
 * showdown lines and finally the summary lines for winnings and shown cards. New streets,
 * run-it-twice boards and uncalled bets are caught by callbacks registered on the reader while the
 * action lines are read. Both parses share ReadPlayerOnSeat and ReadActionFromStroke. Unsupported
 * game variants, and hands whose summary yields no won amount, end in InvalidOperationException.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using dalbeRel;
using Common;
using ZenreVex.Common;
using ZenreVex.Omaha;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// The parser has no fields, so one instance can parse hands one after another without carrying
    /// anything from one hand to the next.
    /// </summary>
    public class PokerStarsParser : IHHParser
    {
        /// <summary>
        /// Decides by the prefix of the first line alone; the raw text in hh is not inspected.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            return strokes[0].StartsWith("PokerSt");
        }

        /// <summary>
        /// Each section below continues from the position the previous one left on the reader, so
        /// reordering sections changes what they read. The Value calls on nullable reads throw when
        /// the expected number is missing.
        /// </summary>
        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandParseResult(Rooms.PokerStars, hh, HhFormats.PokerStars)
            {
                HhFormat = HhFormats.PokerStars
            };

            var reader = new StrokesReader(ss, result);

            // Only the first matching currency text is looked for, and only in the header line,
            // but the replacement is applied to every line so that amounts later in the hand read
            // with the same one-character symbol.
            if (reader.Current.ContainsNext("Rs.\u00A0"))
            {
                reader.ReplaceInEachStroke("Rs.\u00A0", "₹");
            }
            else if (reader.Current.ContainsNext("Rs.Â\u00A0"))
            {
                reader.ReplaceInEachStroke("Rs.Â\u00A0", "₹");
            }
            else if (reader.Current.ContainsNext("â‚¬"))
            {
                reader.ReplaceInEachStroke("â‚¬", "€");
            }

            // The character at fixed index 11 of the header chooses between two starting offsets:
            // a 'Z' sets IsZoom and moves 16 characters, and any other character moves 11.
            if (reader.Current.Stroke[11] == 'Z')
            {
                result.IsZoom = true;
                reader.Current.Index += 16;
            }
            else
            {
                reader.Current.Index += 11;
            }

            // Reads the hand number after six more characters; Value throws if no number is found
            // there.
            result.GameNumber = reader.Current.Skip(6).ReadLongFromCurrent().Value;
            // IsTourney is decided by the single character two positions further on.
            result.IsTourney = reader.Current.Skip(2).Current == 'T';

            // A 'Z' at this point is a second way IsZoom is detected; a 'T' five characters
            // further on then also marks a tournament.
            if (reader.Current.Current == 'Z')
            {
                result.IsZoom = true;

                if (reader.Current.Skip(5).Current == 'T')
                {
                    result.IsTourney = true;
                }
            }
            else if(reader.Current.Current == '5' && !reader.Current.Next("5 Card Omaha"))
            {
                // A '5' that does not start the five-card Omaha text is taken as a draw game, and
                // the hand is rejected.
                throw new InvalidOperationException("5 Card Draw is not supported");
            }

            // Either spelling sets IsOmahaFive. IsOmaha is looked for only when IsOmahaFive is
            // false, because a plain "Omaha" search would also match the five-card names.
            result.IsOmahaFive = reader.Current.ContainsNext("Omaha Five") || reader.Current.ContainsNext("5 Card Omaha");

            if (!result.IsOmahaFive.Value)
            {
                result.IsOmaha = reader.Current.ContainsNext("Omaha");
            }

            // This is checked after the Omaha flags, so a Hi/Lo header is rejected here even
            // though IsOmaha has already been set.
            if (reader.Current.ContainsNext("Omaha Hi"))
            {
                throw new InvalidOperationException("Omaha Hi/Low is not supported");
            }

            // These three flags are independent text tests on the header; IsLimit is used further
            // down to rebuild the blinds.
            result.IsCap = reader.Current.ContainsNext("Cap ");
            result.IsLimit = reader.Current.ContainsNext("'em Limit");
            result.IsPotLimit = reader.Current.ContainsNext("Pot Limit");

            var isPlayMoney = false;

            // A tournament header carries the id, the buy-in, an optional bounty and rake, then
            // the blind level. A cash header carries the currency and the blinds instead.
            if (result.IsTourney.Value)
            {
                result.TournamentInfo = new TournamentInfoParsed();

                result.TournamentInfo.TournamentId = reader.Current.Skip(12).ReadLongFromCurrent().Value;

                // A freeroll gets zero buy-in and zero rake; Currency is not set on this path.
                if (reader.Current.ContainsNext("Freeroll"))
                {
                    result.TournamentInfo.BuyIn = 0;
                    result.TournamentInfo.Rake = 0;
                }
                else
                {
                    reader.Current.Skip(2).SkipSpaces();

                    // When the game name comes right after, there is no buy-in text, and the else
                    // branch sets the currency to dollars.
                    if (!reader.Current.Next("Hold'em"))
                    {
                        // A buy-in without a recognised currency sign defaults to dollars.
                        result.TournamentInfo.Currency = reader.Current.ReadCurrencyFromStart() ?? Currencies.Dollar;
                        result.TournamentInfo.BuyIn = reader.Current.ReadDouble();

                        // An 'F' right after the amount, or " SC", switches the currency to
                        // Points.
                        if (reader.Current.Current == 'F' || reader.Current.Next(" SC"))
                        {
                            result.TournamentInfo.Currency = Currencies.Points;
                        }
                        // PlayMoney is refined by a suffix in the header. " RDC" is tested first,
                        // so it takes precedence when both suffixes appear.
                        if (result.TournamentInfo.Currency == Currencies.PlayMoney)
                        {
                            if (reader.Current.ContainsNext(" RDC"))
                            {
                                result.TournamentInfo.Currency = Currencies.RedDragonChips;
                            }
                            else if (reader.Current.ContainsNext(" CHP"))
                            {
                                result.TournamentInfo.Currency = Currencies.Chp;
                            }
                        }

                        #region Bounty, Rake
                        // With one '+', the value after it is the rake. With two, the first value
                        // is the bounty and is added to the buy-in, and the second is the rake.
                        // For buy-in 10, then 5, then 1: Bounty is 5, BuyIn becomes 15 and Rake is
                        // 1. For 10 then 1: Rake is 1 and BuyIn stays 10.
                        if (reader.Current.SkipSpaces().Current == '+')
                        {
                            var resultRake = reader.Current.Skip(1).ReadDouble();

                            if (reader.Current.SkipSpaces().Current == '+')
                            {
                                result.TournamentInfo.HasBounty = true;
                                result.TournamentInfo.Bounty = resultRake;
                                result.TournamentInfo.BuyIn += resultRake;
                                result.TournamentInfo.Rake = reader.Current.Skip(1).SkipSpaces().ReadDouble();
                            }
                            else
                            {
                                result.TournamentInfo.Rake = resultRake;
                            }
                        }
                        #endregion
                    }
                    else
                        result.TournamentInfo.Currency = Currencies.Dollar;
                }
                #region Shootout
                // The shootout test runs for freerolls and paid tournaments alike.
                if (reader.Current.ContainsNext("Match Round"))
                {
                    result.TournamentInfo.IsShootout = true;
                }
                #endregion

                // Moves past "Level" and reads the two blind amounts through the reader's helpers;
                // the date is then read after the first '-' that follows them.
                reader.Current.SkipAfter("Level").ReadSBAmount().ReadBBAmount();


                result.DatePlayed = reader.Current.SkipAfter('-').Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");

            }
            else if (reader.Current.ContainsNext("6+ Hold'em"))
            {
                // This is the 6+ branch. isPlayMoney then acts as the flag that lets a
                // button-blind post count as the big blind, lets straddles be recorded without a
                // small blind, and treats a bare "blind" post as out of queue.
                isPlayMoney = true;
                result.IsShortDeckSbt = true;
                // The currency sign is read first, then the button blind amount. PlayMoney is
                // refined by suffix, as in the tournament branch.
                result.Currency = reader.Current.SkipAfter("Button Blind").Skip(1).ReadCurrencyFromStart();
                result.ButtonBlind = reader.Current.ReadDouble();
                if (result.Currency == Currencies.PlayMoney)
                {
                    if (reader.Current.ContainsNext(" RDC"))
                    {
                        result.Currency = Currencies.RedDragonChips;
                    }
                    else if (reader.Current.ContainsNext(" CHP"))
                    {
                        result.Currency = Currencies.Chp;
                    }
                }
                // The ante is read from the header here; a larger ante posted later can still
                // replace it.
                result.Ante = reader.Current.SkipAfter("Ante").ReadDouble();
                // The date is taken after the last '-' in the line, so dashes earlier in the
                // header do not move it.
                result.DatePlayed = reader.Current.SkipTo(reader.CurrentStroke.LastIndexOf('-')).Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");
            }
            else
            {
                // For cash games, the currency sign after the first '(' defaults to dollars, and
                // the small and big blind are then read in that order.
                result.Currency = reader.Current.SkipAfter('(').ReadCurrencyFromStart() ?? Currencies.Dollar;

                result.SBAmount = reader.Current.ReadDouble();
                result.BBAmount = reader.Current.ReadDouble();
                // Same PlayMoney refinement as above, except the suffixes are matched without a
                // leading space.
                if (result.Currency == Currencies.PlayMoney)
                {
                    if (reader.Current.ContainsNext("RDC"))
                    {
                        result.Currency = Currencies.RedDragonChips;
                    }
                    else if (reader.Current.ContainsNext("CHP"))
                    {
                        result.Currency = Currencies.Chp;
                    }
                }

                result.DatePlayed = reader.Current.SkipTo(reader.CurrentStroke.LastIndexOf('-')).Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");
            }

            // For limit games the blinds are replaced by what LimitHoldemBlindsHelper returns for
            // the big and small amounts. Both amounts must have been set, since Value throws on
            // null.
            if (result.IsLimit.Value)
            {
                result.FillBlinds(LimitHoldemBlindsHelper.GetBlinds(result.BBAmount.Value, result.SBAmount.Value));
            }

            // When a bracketed timestamp follows, it replaces the date read above, but only if it
            // parses.
            if (reader.Current.SkipAfter('[').HasCurrent)
            {
                var datePlayed = reader.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");

                if (datePlayed.HasValue)
                {
                    result.DatePlayed = datePlayed;
                }
            }

            // Moves to the table line. A "Play Money" mention there overrides any currency read
            // from the header.
            reader.Next().Skip(7);
            if (reader.Current.ContainsNext("Play Money"))
            {
                result.Currency = Currencies.PlayMoney;
            }

            // The tournament table text is split on spaces. If it starts with a non-zero digit,
            // the first part is the name and the second the number: for example, "1234 5" gives
            // TableName "1234" and TableNumber 5. Otherwise the first part is a room prefix, which
            // may set Room and the converter, and the name and number shift one part to the right.
            if (result.IsTourney.Value)
            {
                var tableName = reader.Current.ReadUntil("'");
                var tableNameParts = tableName.Split(' ');

                if (!tableName[0].IsNonZeroDigit())
                {
                    var room = tableName.ReadRoomConvertedFrom();

                    if (room.HasValue)
                    {
                        result.Room = room.Value;
                        result.Converter = HhConverters.PlanetConverter;
                    }

                    result.TableName = tableNameParts[1];
                    result.TableNumber = tableNameParts.Length > 2 ? tableNameParts[2].ToInt() : (int?)null;
                }
                else
                {
                    result.TableName = tableNameParts[0];
                    result.TableNumber = tableNameParts.Length > 1 ? tableNameParts[1].ToInt() : (int?)null;
                }
            }
            else
            {
                result.TableName = reader.Current.ReadUntil('\'');
            }

            // A further quote means the name itself contained an apostrophe. The text up to the
            // next quote is then appended, with the apostrophe restored.
            if (reader.Current.Skip(1).ContainsNext('\''))
            {
                result.TableName += "'" + reader.Current.ReadUntil('\'');

                reader.Current.Skip(1);
            }

            // ReadTableSize is called for its effect on the reader. The button seat is the integer
            // after the following '#', and Value throws if none is found there.
            result.ButtonSeatNmb = reader.Current.Skip(1).ReadTableSize().SkipAfter('#').ReadIntFromCurrent().Value;

            // Only three-handed tournaments get the fixed UniqueTournamentName; three-seat cash
            // tables are left unchanged.
            if (result.TableSize == 3)
            {
                if (result.IsTourney != null && result.IsTourney.Value == true)
                {
                    result.TournamentInfo.UniqueTournamentName = "Spin & Go";
                }
            }

            // Skips to the first line matching "Seat " plus one digit and a colon, then reads each
            // consecutive line starting with "Seat " as a seat entry, stack included.
            result.PlayersParseData = reader.SkipUntilNext(x => System.Text.RegularExpressions.Regex.IsMatch(x, "^Seat [0-9]:"), int.MaxValue).NextStartedWith("Seat ").ToList(x =>
            {
                return ReadPlayerOnSeat(x, result.Currency.HasValue);
            });

            // Binding must come before the ReadPlayer calls and per-player line loops below, which
            // look players up among these entries.
            reader.BindPlayers(result.PlayersParseData);

            #region Rebuys
            // Add-on lines are searched from line index 2 onward, and the position is restored
            // afterwards, so this pass does not consume the lines that the blind loop needs.
            var restoreStrokeNumber = reader.Index;
            reader.MoveTo(2);

            // The loop stops at the first line without the add-on text, so only add-ons in
            // consecutive lines starting at index 2 are seen.
            while (reader.Current.ContainsNext("takes the add-on and"))
            {
                var player = reader.ReadPlayer();

                player.TournamentInfo.DidRebuy = true;
                player.TournamentInfo.RebuyAmount = reader.Current.SkipAfter("chips for ").ReadDouble();

                // An add-on worth more than the buy-in with rake, allowing 0.01 for rounding,
                // counts as a double. With BuyInWithRake at 11, an amount of 22 sets
                // DidDoubleRebuy and an amount of 11 does not.
                if (player.TournamentInfo.RebuyAmount > result.TournamentInfo.BuyInWithRake + 0.01)
                {
                    player.TournamentInfo.DidDoubleRebuy = true;
                }

                reader.ReadStroke();
            }

            reader.MoveTo(restoreStrokeNumber);
            #endregion
            #region Read Blinds
            // If any nickname itself contains "folded", summary lines can no longer be told apart
            // by that word, so the summary loop keeps every line.
            var foldedPlayers = result.PlayersParseData.Any(x => x.Nickname.Contains("folded"));
            var smallBlindPosted = false;
            var bigBlindPosted = false;

            // Each posting line before the first "*** " header is matched to its player. The first
            // small blind, and then the first big blind after it, are the regular posts.
            foreach (var playersStrokeReader in reader.PlayersStrokesUntil(x => x.Stroke.StartsWith("*** ")))
            {
                playersStrokeReader.Skip(2);

                if (playersStrokeReader.Reader.Current == 'p')
                {
                    playersStrokeReader.Reader.Skip(6);

                    if (playersStrokeReader.Reader.Next("the ante"))
                    {
                        var ante = playersStrokeReader.Reader.Skip(9).ReadDouble();

                        // Ante keeps the largest value seen, so a header ante or a smaller posted
                        // ante is replaced by a bigger one.
                        if (result.Ante == null || result.Ante < ante)
                        {
                            result.Ante = ante;
                        }
                    }
                    else if (!smallBlindPosted && playersStrokeReader.Reader.Next("small"))
                    {
                        smallBlindPosted = true;

                        playersStrokeReader.Player.PostedSmallBlind = true;
                    }
                    else if (!bigBlindPosted && ((smallBlindPosted && playersStrokeReader.Reader.Next("big")) || (isPlayMoney && playersStrokeReader.Reader.Next("button blind"))))
                    {
                        // A big blind counts only after a small blind has been posted; in the 6+
                        // game a button blind counts instead. Posting also clears IsSittingOut.
                        bigBlindPosted = true;

                        playersStrokeReader.Player.PostedBigBlind = true;
                        playersStrokeReader.Player.IsSittingOut = false;
                    }
                    else if (bigBlindPosted)
                    {
                        // Posts made after the big blind are out-of-queue posts and are tracked
                        // for cash games only; a "small &" post marks both flags.
                        if (!result.IsTourney.Value)
                        {
                            if (playersStrokeReader.Reader.Next("small b"))
                            {
                                playersStrokeReader.Player.PostedSmallBlindOutOfQueue = true;
                            }
                            else if (playersStrokeReader.Reader.Next("big b"))
                            {
                                playersStrokeReader.Player.PostedBigBlindOutOfQueue = true;
                            }
                            else if (playersStrokeReader.Reader.Next("small &"))
                            {
                                playersStrokeReader.Player.PostedBigBlindOutOfQueue = true;
                                playersStrokeReader.Player.PostedSmallBlindOutOfQueue = true;
                            }
                            else if (isPlayMoney && playersStrokeReader.Reader.Next("blind"))
                            {
                                playersStrokeReader.Player.PostedBigBlindOutOfQueue = true;
                            }
                        }
                    }

                    // A straddle is recorded only once the blinds are in. Each matching line
                    // overwrites FirstStraddle with its amount.
                    if (bigBlindPosted && (smallBlindPosted || isPlayMoney) && playersStrokeReader.Reader.Next("straddle"))
                    {
                        playersStrokeReader.Player.PostedStraddle = true;

                        result.FirstStraddle = playersStrokeReader.Reader.SkipAfter("straddle ").ReadDouble();
                    }
                }
            }

            #endregion
            // Remembered so that the tournament re-buy scan at the end starts just past the blind
            // section.
            var nextRestoreStrokeNumber = reader.Index;

            reader.MoveNext();
            #region Read hero cards
            // Only the line right after the blinds is checked for hole cards. If that line is
            // absent, or names no bound player, no hero is set.
            if (reader.CurrentStroke.StartsWith("Dealt to"))
            {
                var hero = reader.Current.Skip(9).ReadPlayer(reader.PlayersSorted);

                if (hero != null)
                {
                    // Hold'em hands read two cards; Omaha-family games read the whole bracket with
                    // spaces removed.
                    hero.PocketCards = !result.PokerGame.IsOmahaFamily() ? 
                        new PocketCardsHoldem(reader.Current.SkipAfter('[').ReadCard(), reader.Current.Skip(1).ReadCard())
                        : PocketCardsOmaha.FromCardsString(reader.Current.SkipAfter('[').ReadUntil(']').RemoveSpaces());

                    hero.IsHero = true;
                    result.HeroName = hero.Nickname;
                }
            }

            // Preflop is opened here. The street callbacks below reassign currentStreet, and the
            // action loop always adds to whatever it holds at that moment.
            var currentStreet = new StreetParsedData() { Street = Streets.Preflop };

            result.StreetsParseData.Add(currentStreet);
            #endregion

            #region For the next boards

            // The second-river handler is registered only once the first-river line has been met.
            // The boards are compared over ten characters, two per card, and the first difference
            // at index i gives (Streets)(i/2); for example, index 7 gives (Streets)3. Both boards
            // need at least ten characters, and identical boards leave RunItTwiceStreet unset.
            reader.OnStartsWith("*** FIRST RIVER ***", strokeReader =>
            {
                result.ContainsRunItTwice = true;
                result.RunItTwiceFirstBoard = ReadBoardFromReader(strokeReader.Current);

                reader.OnStartsWith("*** SECOND RIVER ***", srs =>
                {
                    result.RunItTwiceSecondBoard = ReadBoardFromReader(srs.Current);

                    for (int i = 0; i < 10; i++)
                    {
                        if (result.RunItTwiceFirstBoard[i] != result.RunItTwiceSecondBoard[i])
                        {
                            result.RunItTwiceStreet = (Streets)(i/2);

                            result.FillRunItTwiceStreets(result.RunItTwiceStreet);

                            break;
                        }
                    }
                });
            });

            // The flop, turn and river handlers are chained: each is registered only when the
            // previous street's header has been seen, so a turn header cannot open a street before
            // a flop exists. Board cards are stored with spaces removed.
            reader.OnStartsWith("*** FL", strokReader =>
            {
                currentStreet = result.AddNextStreet(strokReader.Current.Skip(14).ReadUntil(']').Remove(" "));

                reader.OnStartsWith("*** T", strokerReader =>
                {
                    currentStreet = result.AddNextStreet(strokerReader.Current.Skip(14).SkipAfter('[').ReadUntil(']').Remove(" "));

                    reader.OnStartsWith("*** R", strokerReader2 =>
                    {
                        currentStreet = result.AddNextStreet(strokerReader2.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" "));
                    });
                });
            });
            #endregion

            var uncalledBetOccur = false;

            // An uncalled-bet line records the returned amount on the named player and ends action
            // parsing; from then on only "shows" lines are looked at.
            reader.OnStartsWith("Uncalled bet", x =>
            {
                x.Current.Skip(14)
                    .ReadDouble(d => x.Current.Skip(14).ReadPlayer(reader.PlayersSorted).ReturnedBet = d);

                uncalledBetOccur = true;
            });

            #region Read actions
            // Runs until the showdown or summary header. Each line is first tried as an action. If
            // it is not one, or action parsing has ended, the line is checked for shown cards
            // instead.
            foreach (var actionStrokeReader in reader.ActionStrokesUntil(x => x.Next("*** SHOW") || x.Next("*** SUM")))
            {
                var restoreIndex = actionStrokeReader.Reader.Index;

                ActionParsedData actionParsedData = null;

                if (!uncalledBetOccur)
                {
                    actionParsedData = ReadActionFromStroke(actionStrokeReader, result.Currency.HasValue);

                    if (actionParsedData != null)
                    {
                        currentStreet.AddAction(actionParsedData);

                        continue;
                    }
                }

                if (uncalledBetOccur || actionParsedData == null)
                {
                    // ReadActionFromStroke may have moved the reader, so the position is reset to
                    // two characters past the line's start before looking for "shows".
                    actionStrokeReader.Reader.Index = restoreIndex + 2;

                    if (actionStrokeReader.Reader.SkipSpaces().Next("shows"))
                    {
                        // Cards are stored only when the first two cards read. Omaha also needs
                        // the third and fourth cards, and a fifth is read only for five-card
                        // Omaha.
                        var card1 = actionStrokeReader.Reader.Skip(7).ReadCard();
                        var card2 = actionStrokeReader.Reader.Skip(1).ReadCard();

                        if (card1 != null && card2 != null)
                        {
                            if (result.IsTexasHoldem)
                            {
                                actionStrokeReader.Player.PocketCards = new PocketCardsHoldem(card1, card2);

                                // Showing cards also ends action parsing, just as an uncalled bet
                                // does.
                                uncalledBetOccur = true;
                            }
                            else
                            {
                                var card3 = actionStrokeReader.Reader.Skip(1).ReadCard();
                                var card4 = actionStrokeReader.Reader.Skip(1).ReadCard();
                                var card5 = result.IsOmahaFive.HasValue && result.IsOmahaFive.Value == true ?
                                actionStrokeReader.Reader.Skip(1).ReadCard()
                                    : null;

                                if (card3 != null && card4 != null)
                                {
                                    actionStrokeReader.Player.PocketCards = PocketCardsOmaha.FromCards(card1, card2, card3, card4, card5);

                                    uncalledBetOccur = true;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region Read showdown
            // Showdown lines are read only when the action loop stopped at the showdown header,
            // and they are read up to the summary header.
            if (reader.Current.Stroke.StartsWith("*** SHOW"))
            {
                foreach (var playerStrokeReader in reader.MoveNext().PlayersStrokesUntil(x => x.Next("*** SUM")))                   
                {
                    playerStrokeReader.SkipSpaces();

                    // Tournament lines are checked for finish place, outright win and bounty; cash
                    // lines are checked only for an all-in cash out.
                    if (result.IsTourney.Value)
                    {
                        #region Places
                        if (playerStrokeReader.Reader.Next("fin"))
                        {
                            // After the fixed-length finish text, the place is read; a prize is
                            // then read only if any text remains after the next 'd'.
                            playerStrokeReader.Reader.Skip(27);
                            playerStrokeReader.ReadTournamentPlace();
                            playerStrokeReader.Reader.Skip(3).SkipAfter('d');
                            if (playerStrokeReader.Reader.HasCurrent)
                            {
                                // Read prize
                                playerStrokeReader.ReadPrize();
                            }

                            continue;
                        }

                        // This is checked before the generic "wins the" test, so the winner's line
                        // is not taken for a bounty.
                        if (playerStrokeReader.Reader.Next("wins the tournament"))
                        {
                            playerStrokeReader.Player.TournamentInfo.Place = 1;
                            playerStrokeReader.Player.TournamentInfo.LeftTournament = true;
                            playerStrokeReader.Reader.SkipAfter("ives");
                            if (playerStrokeReader.Reader.HasCurrent)
                            {
                                // Read prize
                                playerStrokeReader.ReadPrize();
                            }

                            continue;
                        }
                        #endregion
                        #region Read Bounty
                        if (playerStrokeReader.Reader.Next("wins the"))
                        {
                            if (playerStrokeReader.Reader.ContainsNext("bounty for eliminating"))
                                playerStrokeReader.Skip(9).ReadBounty();

                            continue;
                        }
                        // Handles the other bounty wording, without "the"; the skip count matches
                        // "wins ".
                        if (playerStrokeReader.Reader.Next("wins ") && playerStrokeReader.Reader.ContainsNext("for eliminating"))
                        {
                            playerStrokeReader.Skip(4).ReadBounty();
                            
                            continue;
                        }
                        #endregion
                    }
                    else
                    #region All In CashOut
                    if (playerStrokeReader.Reader.Next("cashed out"))
                    {
                        // Both the cash-out amount and the fee are parsed with the invariant
                        // culture and rounded to two decimals. Each read starts after skipping the
                        // length of its label text.
                        playerStrokeReader.Player.AllinCashOut = new AllinCashOut(
                            playerStrokeReader.Reader.Skip("cashed out the hand for".Length).ReadDouble(System.Globalization.CultureInfo.InvariantCulture, false).Rounded(2),
                            playerStrokeReader.Reader.Skip("| Cash Out Fee".Length).ReadDouble(System.Globalization.CultureInfo.InvariantCulture, false).Rounded(2)
                        );
                    }
                    #endregion
                }
            }
            #endregion

            // Set when any summary line yields a collected or won amount; a hand without one is
            // rejected as incomplete.
            bool wasShowdown = false;

            #region Read showdown cards, win amount
            if (reader.Current.Stroke.StartsWith("*** SUM"))
            {
                // The rake is read from the line right after the summary header.
                reader.Next().ReadRakeAfter("Rake ");

                foreach (var stringReader in reader.SkipUntil(x => x.StartsWith("Seat "), int.MaxValue).StartedWith("Seat "))
                {
                    #region Folded
                    // Folded seats are skipped, since they carry no cards or winnings, unless some
                    // nickname contains "folded".
                    if (!foldedPlayers && stringReader.Stroke.Contains("folded"))
                    {
                        continue;
                    }
                    #endregion

                    // Moves past the seat number and the colon to the nickname. The nickname must
                    // match a bound player, or the line is ignored.
                    stringReader.Skip(5).SkipAfter(':').Skip(1);
                    var player = stringReader.ReadPlayer(reader.PlayersSorted);

                    if (player != null)
                    {
                        stringReader.SkipSpaces();
                        var restoreIndex = stringReader.Index;
                        #region Won without showdown
                        // A "collected" amount is added to PotWonAtSd. For every other case the
                        // position is rewound to the same start before each new search.
                        if (stringReader.SkipAfter("ected ").HasCurrent)
                        {
                            player.PotWonAtSd += stringReader.ReadDouble();
                            wasShowdown = true;
                        }
                        #endregion
                        else
                        {
                            stringReader.Index = restoreIndex;
                            #region Showdown cards

                            if (stringReader.SkipAfter("showed").HasCurrent)
                            {
                                // Cards already known, from the hero line or a "shows" line, are
                                // kept. Otherwise they are read after "showed", with a fifth card
                                // only for five-card Omaha.
                                player.PocketCards = player.PocketCards ?? (!result.PokerGame.IsOmahaFamily() ? 
                                PocketCardsHoldem.FromCards(stringReader.Skip(2).ReadCard(), stringReader.Skip(1).ReadCard())
                                : PocketCardsOmaha.FromCards(stringReader.Skip(2).ReadCard(), stringReader.Skip(1).ReadCard(), stringReader.Skip(1).ReadCard(), 
                                stringReader.Skip(1).ReadCard(), 
                                result.PokerGame == PokerGames.OmahaFive ? stringReader.Skip(1).ReadCard() : null));

                                stringReader.Index = restoreIndex;
                                #region Won

                                if (stringReader.SkipAfter("and won ").HasCurrent)
                                {
                                    wasShowdown = true;
                                    player.PotWonAtSd += stringReader.ReadDouble();

                                    // In run-it-twice hands, a second ", and won" amount is added
                                    // to the same total.
                                    if (result.ContainsRunItTwice.GetValueOrDefault() && stringReader.SkipAfter(", and won").HasCurrent)
                                    {
                                        player.PotWonAtSd += stringReader.ReadDouble();
                                    }
                                }
                                #endregion
                            }
                            #endregion
                            else
                            {
                                stringReader.Index = restoreIndex;

                                // Mucked cards are stored the same way, but they add no winnings.
                                if (stringReader.SkipAfter("mucked").HasCurrent)
                                {
                                    player.PocketCards = player.PocketCards ?? (!result.PokerGame.IsOmahaFamily() ? 
                                        PocketCardsHoldem.FromCards(stringReader.Skip(2).ReadCard(), stringReader.Skip(1).ReadCard())
                                        : PocketCardsOmaha.FromCards(stringReader.Skip(2).ReadCard(), stringReader.Skip(1).ReadCard(), stringReader.Skip(1).ReadCard(), 
                                    stringReader.Skip(1).ReadCard(), 
                                    result.PokerGame == PokerGames.OmahaFive ? stringReader.Skip(1).ReadCard() : null));
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            if (!wasShowdown)
            {
                throw new InvalidOperationException("Hand History is incomplete");
            }

            #region Tournament Details
            if (result.IsTourney != null && result.IsTourney.Value == true)
            {
                #region Rebuys
                // Re-buy lines are searched in the raw lines from just past the blind section to
                // the end, without regard to the reader's position.
                for (var i = nextRestoreStrokeNumber + 1; i < ss.Count; i++)
                {
                    if (ss[i].Contains("re-buys and receives "))
                    {
                        var stringReader = new StringReader(ss[i]);
                        var player = stringReader.ReadPlayer(reader);

                        if (player != null)
                        {
                            player.TournamentInfo.DidRebuy = true;
                            player.TournamentInfo.RebuyAmount = stringReader.Skip("re-buys and receives ".Length).SkipAfter("for").ReadDouble();

                            // Uses the same 0.01 tolerance as the add-on check.
                            if (player.TournamentInfo.RebuyAmount > result.TournamentInfo.BuyInWithRake + 0.01)
                            {
                                player.TournamentInfo.DidDoubleRebuy = true;
                            }
                        }
                    }
                }
                #endregion
            }
            #endregion

            // Runs after everything else is read, so it sees every value set above.
            result.CheckPlanetConverter();

            // A first line with a different room prefix overrides Room and Converter but keeps the
            // same format.
            if (reader.Strokes[0].StartsWith("PokerMaster"))
            {
                result.Room = Rooms.PokerMaster;
                result.Converter = HhConverters.PokerMasterHMConverter;
                result.HhFormat = HhFormats.PokerStars;
            }

            return result;
        }

        /// <summary>
        /// Reads only the game number, date, room, seats without stacks, the small blind's nickname
        /// and the actions without amounts.
        /// </summary>
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandLightParseResult(Rooms.PokerStars, hh, HhFormats.PokerStars);
            var reader = new StrokesReader(ss);

            // The game number follows the first '#' found after eleven characters.
            result.GameNumber = reader.Current.Skip(11).SkipAfter('#').ReadLong().Value;

            // True when the character right after the first '/' is a currency character; it is
            // passed as hasCurrency to the seat and action readers.
            var isPlayMoney = reader.Current.SkipAfter('/').Current.IsCurrencyChar();

            // The date starts two characters past the last '-' in the header.
            result.DatePlayed = reader.Current.SkipTo(reader.Current.Stroke.LastIndexOf('-') + 2).ReadDateTime("yyyy/MM/dd H:mm:ss");

            if (reader.Current.SkipAfter('[').HasCurrent)
            {
                var datePlayed = reader.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");

                if (datePlayed.HasValue)
                {
                    result.DatePlayed = datePlayed;
                }
            }

            string roomAbb = null;

            // The text between the first pair of quotes on the table line is tried as a room
            // prefix; when it converts, Room is replaced.
            reader.Next().SkipAfter('\'').ReadUntil('\'', out roomAbb);

            if (roomAbb != null)
            {
                var room = roomAbb.ReadRoomConvertedFrom();

                if (room.HasValue)
                {
                    result.Room = room.Value;
                    result.HhFormat = HhFormats.PokerStars;
                }
            }

            var playerData = reader.SkipUntilNext(x => System.Text.RegularExpressions.Regex.IsMatch(x, "^Seat [0-9]:"), int.MaxValue).NextStartedWith("Seat ").ToList(x =>
            {
                return ReadPlayerOnSeat(x, isPlayMoney, false);
            });

            // A hand with no seat, or with every seat sitting out, has no players: it is rejected
            // as the full parse rejects it, so the import does not store it.
            if (playerData.All(p => p.IsSittingOut == true))
                throw new InvalidOperationException("Hand has no players");

            // Binding must come before the posting loop, which looks players up among these
            // entries.
            reader.BindPlayers(playerData);

            string smallBlindNickname = null;

            // The first posting line whose player is known, and whose text eight characters
            // further on starts with "small", gives smallBlindNickname; the loop stops there. It
            // stays null when no line matches.
            foreach (var preflopStrokeReader in reader.NextStrokesUntil(x => x.Stroke.StartsWith("*** ")))
            {
                if (preflopStrokeReader.ContainsNext("small"))
                {
                    var player = preflopStrokeReader.ReadPlayer(reader);

                    if (player != null && preflopStrokeReader.Skip(8).Next("small"))
                    {
                        smallBlindNickname = player.Nickname;

                        break;
                    }
                }
            }

            // Actions from the hole-cards header up to the next "*** " header are read without
            // amounts. Lines that are not actions give null and are dropped before the helper
            // builds the per-player data.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
                reader.SkipAfter(x => x.StartsWith("*** HO")).ActionStrokesUntil(x => x.Next("*** ")).Select(actionReader => ReadActionFromStroke(actionReader, isPlayMoney, false))
                    .NotNull().ToList(), smallBlindNickname);

            return result;
        }
        /// <summary>
        /// The nickname ends just before the last '(' found at least ten characters before the end
        /// of the line, so nicknames that contain '(' stay whole. If the character after that
        /// bracket is 'm', the search repeats from ten characters further back.
        /// </summary>
        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool hasCurrency, bool readStacksize = true)
        {
            var playerData = new PlayerParsedData()
            {
                SeatNmb = reader.Skip(5).ReadInt().Value
            };

            var bracketPos = reader.Stroke.LastIndexOf('(', reader.Stroke.Length - 10);

            if (reader.Stroke[bracketPos + 1] == 'm')
            {
                bracketPos = reader.Stroke.LastIndexOf('(', bracketPos - 10);
            }

            playerData.Nickname = reader.Skip(2).ReadUntil(bracketPos - 1).Trim();

            if (readStacksize)
            {
                // The stack is read two characters past the nickname; the light parse skips this
                // step.
                playerData.Stacksize = reader.Skip(2).ReadDouble();
            }

            // Sitting out is detected either from "out" after ten more characters or from "is s"
            // at the current position.
            if (reader.Skip(10).ContainsNext("out") || reader.ContainsNext("is s"))
            {
                playerData.IsSittingOut = true;
            }

            return playerData;
        }

        /// <summary>
        /// Joins the first two bracketed groups found after sixteen characters and removes spaces:
        /// "[Ah Kd 2c 7s] [9h]" gives "AhKd2c7s9h", the ten characters the run-it-twice comparison
        /// expects.
        /// </summary>
        private string ReadBoardFromReader(StringReader reader)
        {
            return (reader.Skip(16).SkipAfter('[').ReadUntil(']') + reader.SkipAfter('[').ReadUntil(']')).Remove(" ");

        }

        /// <summary>
        /// Returns null when the text two characters past the current position is not a known
        /// action; the reader is left advanced, so callers restore the position. For a raise the
        /// amount is the number after the next 'o'; folds and checks carry no amount.
        /// </summary>
        private ActionParsedData ReadActionFromStroke(ActionStrokeReader stringReader, bool hasCurrency, bool readAmount = true)
        {
            stringReader.Action.Type = ParseHhHelper.ReadActionTypeByChars(stringReader.Reader.SkipSpaces().Skip(2));

            if (stringReader.Action.Type == null)
            {
                return null;
            }

            if (readAmount)
            {
                if (stringReader.Action.Type == ActionTypes.Raise)
                {
                    stringReader.Action.Amount = stringReader.Reader.SkipAfter('o').Skip(1).ReadDouble();
                }
                else if (!stringReader.Action.Type.Value.IsFoldOrCheck())
                {
                    stringReader.Action.Amount = stringReader.Reader.Skip(1).ReadDouble();
                }
            }

            stringReader.Action.IsAllin = stringReader.Reader.Next(" and is");
            // Any line recognised as an action shows the player is present, so IsSittingOut is
            // cleared.
            stringReader.Player.IsSittingOut = false;

            return stringReader.Action;
        }

        /// <summary>
        /// The class has no fields, so a new instance behaves the same as this one.
        /// </summary>
        public IHHParser Clone()
        {
            return new PokerStarsParser();
        }
    }
}
