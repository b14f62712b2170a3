/*
 * Turns one hand-history text, given both as a buffer and as its list of lines, into a full
 * HandParseResult (Parse) or a lighter HandLightParseResult (LightParse). Parse moves one shared
 * StrokesReader forward through the header line, the table line, the seat lines, the blind posts
 * and the hero's dealt cards. It then registers OnStartsWith callbacks for board and run-it-twice
 * lines before looping over action lines, so board lines met during that loop switch the street
 * that receives actions. The showdown and summary sections follow, and tournament rebuy lines are
 * scanned last. ReadPlayerOnSeat and ReadAction are shared by both parse paths.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Omaha;
using ZenreVex.ParseAndProcess.Fluent;
using dalbeRel;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Holds no fields, so a fresh instance carries no state from one hand to the next.
    /// </summary>
    public class PokerMasterHMParser : IHHParser
    {
        /// <summary>
        /// Only the prefix of the first line is checked and the buffer is ignored, so strokes must
        /// hold at least one line.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            return strokes[0].StartsWith("PokerMaster");
        }

        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            HandParseResult result = new HandParseResult(Rooms.PokerMaster, hh, HhFormats.HMPokerMaster)
            {
                Converter = HhConverters.PokerMasterHMConverter
            };
            StrokesReader reader = new StrokesReader(ss, result);

            // The replacement runs on every line before any value is read, so all later amount and
            // currency reads see the single rupee sign instead of "Rs." plus a non-breaking space.
            if (reader.Current.ContainsNext("Rs.\u00a0"))
            {
                reader.ReplaceInEachStroke("Rs.\u00a0", "₹");
            }

            // The game number is the integer after the first '#'; if no number is found there,
            // .Value throws.
            result.GameNumber = reader.Current.SkipAfter('#').ReadLongFromCurrent().Value;
            result.IsTourney = reader.CurrentStroke.Contains("Tour");
            result.IsOmaha = reader.Current.ContainsNext("Omaha");
            result.IsCap = reader.Current.ContainsNext("Cap ");
            result.IsLimit = reader.Current.ContainsNext("'em Limit");
            result.IsPotLimit = reader.Current.ContainsNext("Pot Limit");

            // Tournament headers carry an id, a buy-in, a blind level and a date; cash headers
            // carry two blind amounts and a date.
            if (result.IsTourney.Value)
            {
                result.TournamentInfo = new TournamentInfoParsed();
                result.TournamentInfo.TournamentId = reader.Current.Skip(12).ReadLongFromCurrent().Value;

                if (!reader.Current.ContainsNext("Freeroll"))
                {
                    // Falls back to dollars when no currency is read; a later 'F' or " SC" after
                    // the buy-in switches it to points.
                    result.TournamentInfo.Currency = reader.Current.Skip(2).ReadCurrencyFromStart() ?? Currencies.Dollar;
                    result.TournamentInfo.BuyIn = reader.Current.ReadDouble();

                    if (reader.Current.Current == 'F' || reader.Current.Next(" SC"))
                    {
                        result.TournamentInfo.Currency = Currencies.Points;
                    }

                    // Splits the buy-in text. "X + Y" makes Y the rake. "X + B + R" makes B the
                    // bounty, adds it into BuyIn and takes R as the rake: 10 + 2 + 1 gives BuyIn
                    // 12, Bounty 2, Rake 1.
                    if (reader.Current.SkipSpaces().Current == '+')
                    {
                        double v = reader.Current.Skip(1).ReadDouble();

                        if (reader.Current.SkipSpaces().Current == '+')
                        {
                            result.TournamentInfo.HasBounty = true;
                            result.TournamentInfo.Bounty = v;
                            result.TournamentInfo.BuyIn += v;
                            result.TournamentInfo.Rake = reader.Current.Skip(1).SkipSpaces().ReadDouble();
                        }
                        else
                        {
                            result.TournamentInfo.Rake = v;
                        }
                    }
                }
                else
                {
                    result.TournamentInfo.BuyIn = 0;
                    result.TournamentInfo.Rake = 0;
                }

                if (reader.Current.ContainsNext("Match Round"))
                {
                    result.TournamentInfo.IsShootout = true;
                }

                // Reads the level's small and big blind through the reader, which was built with
                // the result; nothing is assigned here.
                reader.Current.SkipAfter("Level").ReadSBAmount().ReadBBAmount();
                // The date follows the first '-' that comes after the blind level.
                result.DatePlayed = reader.Current.SkipAfter('-').Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");
            }
            else
            {
                // Cash games default to yuan, take the next two numbers as small and big blind,
                // and read the date after the last '-' on the line.
                result.Currency = Currencies.Yuan;
                result.SBAmount = reader.Current.ReadDouble();
                result.BBAmount = reader.Current.ReadDouble();
                result.DatePlayed = reader.Current.SkipTo(reader.CurrentStroke.LastIndexOf('-')).Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");
            }

            // For limit games the stored blinds are replaced by the helper's values, which are
            // computed from the BB and SB already read.
            if (result.IsLimit.Value)
            {
                result.FillBlinds(LimitHoldemBlindsHelper.GetBlinds(result.BBAmount.Value, result.SBAmount.Value));
            }

            // A bracketed timestamp later on the header line overrides the date only when it
            // parses; otherwise the earlier date stays.
            if (reader.Current.SkipAfter('[').HasCurrent)
            {
                DateTime? dt = reader.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");

                if (dt.HasValue)
                {
                    result.DatePlayed = dt;
                }
            }

            // Moves to the table line and skips its fixed seven-character prefix.
            reader.Next().Skip(7);

            if (reader.Current.ContainsNext("Play Money"))
            {
                result.Currency = Currencies.PlayMoney;
            }

            if (result.IsTourney.Value)
            {
                result.TableName = reader.Current.ReadUntil(' ');
                result.TableNumber = reader.Current.Skip(1).ReadUntil('\'').ToInt();
            }
            else
            {
                result.TableName = reader.Current.ReadUntil('\'');
            }

            // A further quote ahead means the name itself held an apostrophe. For the text x'y'
            // the first read stops at "x", the quote and "y" are appended, and the closing quote
            // is skipped.
            if (reader.Current.Skip(1).ContainsNext('\''))
            {
                result.TableName += "'" + reader.Current.ReadUntil('\'');
                reader.Current.Skip(1);
            }

            // After the name come the table size and then the button seat number after '#'.
            result.ButtonSeatNmb = reader.Current.Skip(1).ReadTableSize().SkipAfter('#').ReadIntFromCurrent().Value;

            // Three-handed tournaments get a fixed tournament name.
            if (result.TableSize == 3 && result.IsTourney.HasValue && result.IsTourney.Value)
            {
                result.TournamentInfo.UniqueTournamentName = "Spin & Go";
            }

            // Reads the run of consecutive "Seat " lines into players, in order.
            result.PlayersParseData = reader
                .NextStartedWith("Seat ")
                .Select(h => ReadPlayerOnSeat(h, result.Currency.HasValue)).ToList();
            // Binding the seat list lets the per-player readers below resolve which player each
            // line belongs to.
            reader.BindPlayers(result.PlayersParseData);
            // When any nickname contains "folded", that word cannot mark folded players, so the
            // summary then processes every seat line.
            bool hasOneInfoAboutFoldedPlayerAtSD = result.PlayersParseData.Any(h => h.Nickname.Contains("folded"));

            // Only the first small-blind post, and after it the first big-blind post, count as
            // regular blinds. In cash games, posts made once the big blind is in count as out of
            // queue.
            bool smallIsPosted = false;
            bool bigIsPosted = false;
            foreach (PlayerStrokeReader h in reader.PlayersStrokesUntil(h => h.Stroke.StartsWith("*** ")))
            {
                h.Skip(2);

                // Two characters past the name, a verb beginning with 'p' is a post; skipping six
                // characters reaches what was posted.
                if (h.Reader.Current == 'p')
                {
                    h.Reader.Skip(6);

                    if (h.Reader.Next("the ante"))
                    {
                        // Keeps the largest ante seen. With antes of 50 and 100 posted, Ante ends
                        // at 100.
                        double ante = h.Reader.Skip(9).ReadDouble();

                        if (!result.Ante.HasValue || result.Ante.Value < ante)
                        {
                            result.Ante = ante;
                        }
                    }
                    else if (!smallIsPosted && h.Reader.Next("small"))
                    {
                        smallIsPosted = true;
                        h.Player.PostedSmallBlind = true;
                    }
                    else if (!bigIsPosted & smallIsPosted && h.Reader.Next("big"))
                    {
                        bigIsPosted = true;
                        h.Player.PostedBigBlind = true;
                    }
                    else if (bigIsPosted && !result.IsTourney.Value)
                    {
                        if (h.Reader.Next("small b"))
                        {
                            h.Player.PostedSmallBlindOutOfQueue = true;
                        }
                        else if (h.Reader.Next("big b"))
                        {
                            h.Player.PostedBigBlindOutOfQueue = true;
                        }
                        else if (h.Reader.Next("small &"))
                        {
                            h.Player.PostedBigBlindOutOfQueue = true;
                            h.Player.PostedSmallBlindOutOfQueue = true;
                        }
                    }

                    // A straddle is recognised only after both blinds have been posted.
                    if (bigIsPosted && smallIsPosted && h.Reader.Next("straddle"))
                    {
                        h.Player.PostedStraddle = true;
                        result.FirstStraddle = h.Reader.SkipAfter("straddle ").ReadDouble();
                    }
                }
            }

            // Saved so that the rebuy scan at the end starts just after the blind posts.
            int handHistoryPosition = reader.Index;

            if (reader.MoveNext().CurrentStroke.StartsWith("Dealt to"))
            {
                // Reads the hero's name after "Dealt to". Hold'em takes two cards; when IsOmaha is
                // set, the bracket content with its spaces removed is read as Omaha cards.
                PlayerParsedData data = reader.Current.Skip(9).ReadPlayer(reader.PlayersSorted);

                if (data != null)
                {
                    data.PocketCards = !result.IsOmaha.HasValue || !result.IsOmaha.Value ?
                            (IPocketCards)new PocketCardsHoldem(reader.Current.SkipAfter('[').ReadCard(), reader.Current.Skip(1).ReadCard()) :
                            PocketCardsOmaha.FromCardsString(reader.Current.SkipAfter('[').ReadUntil(']').RemoveSpaces());
                    data.IsHero = true;
                    result.HeroName = data.Nickname;
                }
            }

            // Actions go into the preflop street until a board callback replaces currentStreet.
            StreetParsedData currentStreet = new StreetParsedData { Street = Streets.Preflop };
            result.StreetsParseData.Add(currentStreet);

            reader.OnStartsWith("*** FIRST RIVER ***", h =>
            {
                result.ContainsRunItTwice = true;
                // The first board is stored as a string of two characters per card, built by
                // ParseBoard.
                result.RunItTwiceFirstBoard = ParseBoard(h.Current);

                reader.OnStartsWith("*** SECOND RIVER ***", h1 =>
                {
                    result.RunItTwiceSecondBoard = ParseBoard(h1.Current);

                    // Compares the two ten-character boards one character at a time; the card
                    // index i / 2 of the first difference becomes the run-it-twice street. A first
                    // difference at character 7 gives card 3 and (Streets)3. If the boards are
                    // equal, nothing is set.
                    for (int i = 0; i < 5 * 2; i++)
                    {
                        if (result.RunItTwiceFirstBoard[i] != result.RunItTwiceSecondBoard[i])
                        {
                            result.RunItTwiceStreet = (Streets)(i / 2);

                            result.FillRunItTwiceStreets(result.RunItTwiceStreet.Value);
                            return;
                        }
                    }
                });
            });

            // The turn callback is registered only inside the flop callback, and the river only
            // inside the turn, so street lines are accepted in order. For turn and river, the
            // second bracket holds the new card.
            reader.OnStartsWith("*** FL", h =>
            {
                currentStreet = result.AddNextStreet(h.Current.Skip(14).ReadUntil(']').Remove(" "));

                reader.OnStartsWith("*** T", h1 =>
                {
                    currentStreet = result.AddNextStreet(h1.Current.Skip(14).SkipAfter('[').ReadUntil(']').Remove(" "));

                    reader.OnStartsWith("*** R", h2 =>
                    {
                        currentStreet = result.AddNextStreet(h2.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" "));
                    });
                });
            });

            // Set by an uncalled-bet line or a "shows" line. Once set, the loop stops reading
            // actions and only looks for shown cards.
            bool isAllInPreflop = false;

            reader.OnStartsWith("Uncalled bet", h =>
            {
                // The returned amount is read after the fourteen-character prefix and handed to a
                // callback that finds the player on the same line and stores it as that player's
                // ReturnedBet.
                h.Current.Skip(14).ReadDouble(returnedBet => h.Current.Skip(14).ReadPlayer(reader.PlayersSorted).ReturnedBet = returnedBet);
                isAllInPreflop = true;
            });

            foreach (ActionStrokeReader h in reader.ActionStrokesUntil(h => h.Next("*** SHOW") || h.Next("*** SUM")))
            {
                // Saving the position lets a failed or skipped action read be undone; s3 + 2 skips
                // the same two characters that ReadAction skips.
                int s3 = h.Reader.Index;
                ActionParsedData actionData = null;

                if (!isAllInPreflop)
                {
                    actionData = ReadAction(h, result.Currency.HasValue);
                    if (actionData != null)
                    {
                        currentStreet.AddAction(actionData);
                        continue;
                    }
                }

                if (isAllInPreflop || actionData == null)
                {
                    h.Reader.Index = s3 + 2;

                    if (h.Reader.Next("shows"))
                    {
                        // After "shows" the cards follow at a fixed offset; Hold'em needs two
                        // cards, Omaha four, and any unreadable card leaves PocketCards unset.
                        Card card0 = h.Reader.Skip(7).ReadCard();
                        Card card1 = h.Reader.Skip(1).ReadCard();

                        if (card0 != null && card1 != null)
                        {
                            if (result.IsTexasHoldem)
                            {
                                h.Player.PocketCards = new PocketCardsHoldem(card0, card1);
                                isAllInPreflop = true;
                                continue;
                            }

                            Card card2 = h.Reader.Skip(1).ReadCard();
                            Card card3 = h.Reader.Skip(1).ReadCard();

                            if (card2 != null && card3 != null)
                            {
                                h.Player.PocketCards = PocketCardsOmaha.FromCards(card0, card1, card2, card3);
                                isAllInPreflop = true;
                            }
                        }
                    }
                }
            }

            // The showdown section is parsed only for tournament results: finishing place and
            // prize, the winner, and bounties.
            if (reader.Current.Stroke.StartsWith("*** SHOW"))
            {
                foreach (PlayerStrokeReader h in reader.MoveNext().PlayersStrokesUntil(h => h.Next("*** SUM")))
                {
                    h.Skip(1);

                    if (result.IsTourney.Value)
                    {
                        if (h.Reader.Next("fin")) //PokerMaster - to finish
                        {
                            // The place number sits 27 characters on; a prize is read only if text
                            // remains after the next 'd'.
                            h.Reader.Skip(27);
                            h.ReadTournamentPlace();
                            h.Reader.Skip(3).SkipAfter('d');

                            if (h.Reader.HasCurrent)
                            {
                                h.ReadPrize();
                            }
                        }
                        else if (h.Reader.Next("wins the tournament")) //PokerMaster
                        {
                            // The winner gets place 1, and any prize follows "ives".
                            h.Player.TournamentInfo.Place = 1;
                            h.Player.TournamentInfo.LeftTournament = true;
                            h.Reader.SkipAfter("ives"); //PokerMaster - gives

                            if (h.Reader.HasCurrent)
                            {
                                h.ReadPrize();
                            }
                        }
                        else if (h.Reader.Next("wins the")) //PokerMaster - bounty for eliminating
                        {
                            if (h.Reader.ContainsNext("bounty for eliminating"))
                            {
                                h.Skip(9).ReadBounty();
                            }
                        }
                        else if (h.Reader.Next("wins ") && h.Reader.ContainsNext("for eliminating"))
                        {
                            //PokerMaster - wins ¥0 for eliminating
                            h.Skip(4).ReadBounty();
                        }
                    }
                }
            }

            {
                // Only a collected amount or a "won" amount in a seat line sets this; without one,
                // the hand is rejected as incomplete.
                bool foundEnoughDataAtEndOfHand = false;
                if (reader.Current.Stroke.StartsWith("*** SUM"))
                {
                    // Rake is read from the line just after the summary header.
                    reader.Next().ReadRakeAfter("Rake ");

                    foreach (StringReader h in reader.SkipUntil(h => h.StartsWith("Seat "), int.MaxValue).StartedWith("Seat "))
                    {
                        if (hasOneInfoAboutFoldedPlayerAtSD || !h.Stroke.Contains("folded"))
                        {
                            // Skips "Seat " and the seat number up to ':' and a space, so the
                            // reader sits on the player's name.
                            h.Skip(5).SkipAfter(':').Skip(1);
                            PlayerParsedData player = h.ReadPlayer(reader.PlayersSorted);

                            if (player != null)
                            {
                                h.Skip(1);
                                // Each alternative below rewinds to this position before
                                // searching, because a failed SkipAfter leaves the reader at the
                                // end of the line.
                                int s2 = h.Index;

                                if (h.SkipAfter("ected ").HasCurrent)
                                {
                                    // Winnings are added rather than assigned, so several amounts
                                    // for one player accumulate.
                                    player.PotWonAtSd += h.ReadDouble();
                                    foundEnoughDataAtEndOfHand = true;
                                }
                                else
                                {
                                    h.Index = s2;

                                    if (h.SkipAfter("showed").HasCurrent)
                                    {
                                        // Shown cards fill PocketCards only when none are known
                                        // yet: two for Hold'em, otherwise four.
                                        player.PocketCards = player.PocketCards ??
                                             (result.IsTexasHoldem ? PocketCardsHoldem.FromCards(h.Skip(2).ReadCard(), h.Skip(1).ReadCard())
                                             : (IPocketCards)PocketCardsOmaha.FromCards(h.Skip(2).ReadCard(), h.Skip(1).ReadCard(), h.Skip(1).ReadCard(), h.Skip(1).ReadCard()));

                                        h.Index = s2;

                                        if (h.SkipAfter("and won ").HasCurrent)
                                        {
                                            foundEnoughDataAtEndOfHand = true;
                                            player.PotWonAtSd += h.ReadDouble();

                                            // Under run it twice, a second ", and won" amount is
                                            // added too: wins of 30 and 20 raise PotWonAtSd by 50.
                                            if (result.ContainsRunItTwice.GetValueOrDefault()
                                                       && h.SkipAfter(", and won").HasCurrent)
                                            {
                                                player.PotWonAtSd += h.ReadDouble();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        h.Index = s2;

                                        if (h.SkipAfter("mucked").HasCurrent)
                                        {
                                            // Mucked cards also fill only unknown pocket cards;
                                            // the game choice here tests IsOmaha instead of
                                            // IsTexasHoldem.
                                            player.PocketCards = player.PocketCards ?? (!result.IsOmaha.HasValue || !result.IsOmaha.Value ?
                                                   PocketCardsHoldem.FromCards(h.Skip(2).ReadCard(), h.Skip(1).ReadCard()) :
                                                   (IPocketCards)PocketCardsOmaha.FromCards(h.Skip(2).ReadCard(), h.Skip(1).ReadCard(), h.Skip(1).ReadCard(), h.Skip(1).ReadCard()));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (!foundEnoughDataAtEndOfHand)
                {
                    throw new InvalidOperationException("Hand History is incomplete");
                }
            }

            if (result.IsTourney.HasValue && result.IsTourney.Value)
            {
                // Rebuy lines can come after the blind posts, so every line from the saved
                // position onward is scanned.
                for (int i = handHistoryPosition + 1; i < ss.Count; i++)
                {
                    //[2020/08/19 20:41:18] <player> re-buys and receives 75000 for ¥100^

                    if (ss[i].Contains("re-buys and receives "))
                    {
                        StringReader s = new StringReader(ss[i]);
                        // The player is read from the start of the raw line using the reader's
                        // bound players.
                        PlayerParsedData player = s.ReadPlayer(reader);

                        if (player != null)
                        {
                            player.TournamentInfo.DidRebuy = true;
                            player.TournamentInfo.RebuyAmount = s.Skip("re-buys and receives ".Length).SkipAfter("for").ReadDouble();

                            // The 0.01 margin absorbs rounding. With a buy-in plus rake of 100, a
                            // rebuy of 200 marks a double rebuy while 100 does not.
                            if (player.TournamentInfo.RebuyAmount > result.TournamentInfo.BuyInWithRake + 0.01)
                            {
                                player.TournamentInfo.DidDoubleRebuy = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads just enough for light data: game number, date, room, seats, one name from the
        /// blind posts, and preflop actions without amounts.
        /// </summary>
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            HandLightParseResult result = new HandLightParseResult(Rooms.PokerMaster, hh, HhFormats.HMPokerMaster);
            StrokesReader reader = new StrokesReader(ss);

            result.GameNumber = reader.Current.Skip(11).SkipAfter('#').ReadLong().Value;

            // Currency is assumed when the character right after the first '/' is a currency
            // symbol; ReadPlayerOnSeat and ReadAction receive this flag.
            bool hasCurrency = reader.Current.SkipAfter('/').Current.IsCurrencyChar();
            // The date starts two characters past the last '-' on the header line; a valid
            // bracketed timestamp below replaces it.
            result.DatePlayed = reader.Current.SkipTo(reader.Current.Stroke.LastIndexOf('-') + 2).ReadDateTime("yyyy/MM/dd H:mm:ss");

            if (reader.Current.SkipAfter('[').HasCurrent)
            {
                DateTime? dt = reader.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");

                if (dt.HasValue)
                {
                    result.DatePlayed = dt;
                }
            }

            string tableName = null;
            // Text between the first quote and '_' on the table line is taken as a room
            // abbreviation when it is shorter than six characters and recognised; the room is then
            // overridden.
            reader.Next().SkipAfter('\'').ReadUntil('_', out tableName);

            if (tableName != null && tableName.Length < 6 && RoomsHelper.IsRoomAbbreviation(tableName))
            {
                result.Room = RoomsHelper.RoomFromAbbreviation(tableName);
                result.HhFormat = Poker.Enums.HhFormats.HMPokerMaster;
            }

            List<PlayerParsedData> players = reader
                .NextStartedWith("Seat ")
                .Select(h => ReadPlayerOnSeat(h, hasCurrency, false)).ToList();
            reader.BindPlayers(players);

            string heroName = null;

            // The first pre-action line where "small" starts eight characters after the player's
            // name supplies heroName, which goes to the light-data helper.
            foreach (StringReader h in reader.NextStrokesUntil(h => h.Stroke.StartsWith("*** ")))
            {
                if (h.ContainsNext("small"))
                {
                    PlayerParsedData data = h.ReadPlayer(reader);

                    if (data != null)
                    {
                        if (h.Skip(8).Next("small"))
                        {
                            heroName = data.Nickname;
                            break;
                        }
                    }
                }
            }

            // Actions are read from the hole-cards header up to the next "*** " line, without
            // amounts; null results are dropped.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(reader
                .SkipAfter(h => h.StartsWith("*** HO"))
                .ActionStrokesUntil(h => h.Next("*** "))
                .Select(h => ReadAction(h, hasCurrency, false))
                .NotNull().ToList(), heroName);

            return result;
        }

        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool hasCurrency, bool readStacksize = true)
        {
            PlayerParsedData result = new PlayerParsedData();

            //Seat 1 "nickname"(48796) Stacksize: 156000
            //Seat 8 "nickname (m)"(2916260) Stacksize: 1000

            result.SeatNmb = reader.Skip(5).ReadInt().Value;

            // Searches backwards, starting ten characters before the end, for the '(' that ends
            // the quoted nickname. If that '(' opens an "(m" marker, the search repeats from ten
            // characters earlier so the marker stays inside the name.
            int b = reader.Stroke.LastIndexOf('(', reader.Stroke.Length - 10);

            if (reader.Stroke[b + 1] == 'm')
            {
                b = reader.Stroke.LastIndexOf('(', b - 10);
            }

            // For Seat 1 "nickname"(48796), skipping two characters passes the space and the
            // opening quote, and reading up to b - 1 stops at the closing quote, giving nickname.
            result.Nickname = reader.Skip(2).ReadUntil(b - 1).Trim();

            if (readStacksize)
            {
                result.Stacksize = reader.Skip(2).ReadDouble();
            }

            // A line is marked sitting out when "out" or "is s" appears further along it.
            if (reader.Skip(10).ContainsNext("out") || reader.ContainsNext("is s"))
            {
                result.IsSittingOut = true;
            }

            return result;
        }

        /// <summary>
        /// Joins the first two bracket groups after a sixteen-character prefix and removes spaces:
        /// "[Ah Kd 2c 7s] [9h]" becomes "AhKd2c7s9h", the ten characters compared for run it twice.
        /// </summary>
        private string ParseBoard(StringReader reader)
        {
            string boardString = reader.Skip(16).SkipAfter('[').ReadUntil(']') + reader.SkipAfter('[').ReadUntil(']');
            return boardString.Remove(" ");
        }

        /// <summary>
        /// Returns null when no action type is recognised, and callers then treat the line as
        /// something else. A raise takes its amount after the next 'o' plus one character; folds
        /// and checks carry no amount, and other actions read the number one character on.
        /// </summary>
        private ActionParsedData ReadAction(ActionStrokeReader reader, bool hasCurrency, bool readAmount = true)
        {
            reader.Action.Type = ParseHhHelper.ReadActionTypeByChars(reader.Reader.Skip(2));

            if (!reader.Action.Type.HasValue)
            {
                return null;
            }

            if (readAmount)
            {
                if (reader.Action.Type == Poker.ActionTypes.Raise)
                {
                    reader.Action.Amount = reader.Reader.SkipAfter('o').Skip(1).ReadDouble();
                }
                else
                    if (!reader.Action.Type.Value.IsFoldOrCheck())
                {
                    reader.Action.Amount = reader.Reader.Skip(1).ReadDouble();
                }
            }

            // A trailing " and is" marks an all-in. Any recognised action also clears the player's
            // sitting-out flag.
            reader.Action.IsAllin = reader.Reader.Next(" and is");
            reader.Player.IsSittingOut = false;

            return reader.Action;
        }

        /// <summary>
        /// A new parser is returned because instances share no state.
        /// </summary>
        public IHHParser Clone()
        {
            return new PokerMasterHMParser();
        }
    }
}
