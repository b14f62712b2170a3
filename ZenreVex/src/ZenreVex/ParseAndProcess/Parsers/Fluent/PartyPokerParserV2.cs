/*
 * Turns a PartyPoker hand history, already split into lines, into parsed hand results. CanParse
 * looks for the header on the first or second line. Parse and LightParse drop a leading line when
 * the header sits on the second one, then walk the lines with a StrokesReader. That reader keeps
 * one shared cursor, so every skip and read must run in order. Parse fills a full HandParseResult:
 * header, game type, date, table, seats, blind posts, hole cards, per-street actions and summary.
 * LightParse reads just the game number, date, seats, small-blind owner and early actions.
 */
namespace ZenreVex.ParseAndProcess.Parsers.Fluent
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using global::Common;

    using dalbeRel;

    using ZenreVex.Common;
    using ZenreVex.ParseAndProcess.Interfaces;
    using ZenreVex.Poker;
    using ZenreVex.Poker.Enums;

    public class PartyPokerParserV2 : IHHParser
    {
        #region Public Properties

        /// <summary>
        /// Month abbreviation, two-digit day, 24-hour time and four-digit year; the date is parsed
        /// with the invariant culture, so month names must be in English.
        /// </summary>
        public const string DateFormat = "MMM dd HH:mm:ss yyyy";

        /// <summary>
        /// When true, Parse returns a result even if the summary holds no "collected" line, instead
        /// of throwing.
        /// </summary>
        public bool IsDynamic { get; set; }

        #endregion

        #region Constructors and Destructors

        public PartyPokerParserV2(bool isDynamic = false)
        {
            this.IsDynamic = isDynamic;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Accepts the text if either of the first two lines starts with the header marker, since
        /// one extra line may come before the header; strokes needs at least two entries for the
        /// indexing to work.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            return strokes[0].StartsWith("***** Hand History For G")
                   || strokes[1].StartsWith("***** Hand History For G");
        }

        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            var handRes = new HandParseResult(Rooms.PartyPoker, hh, HhFormats.PartyPokerV2);
            // Removing the extra line changes the caller's list, so that index 0 holds the header
            // for the fixed-offset reads that follow.
            if (!ss[0].StartsWith("***** Hand History For G"))
            {
                ss.RemoveAt(0);
            }

            StreetParsedData currentStreet;
            // Reads called on the reader store their values straight into handRes, which is why
            // most steps below show no assignment.
            var sr = new StrokesReader(ss, handRes);
            // parse common information strings
            sr.Current.Skip(18).SkipAfter("For Game ").ReadGameNumber();
            // The second line holds the blinds: small blind, then one separator character, then
            // big blind.
            sr.Next().ReadSBAmount().Skip(1).ReadBBAmount();

            // parse game type string
            sr.Current.Skip(1);
            // "Tourney" is only searched for within the next 50 characters; either tournament
            // marker, along with its trailing space, is skipped so the game name comes next.
            if (sr.Current.ContainsNext("Tourney", 50))
            {
                handRes.IsTourney = true;

                // We skip "Tourney" and space
                sr.Current.SkipAfter("Tourney").Skip(1);
            }
            else if (sr.Current.ContainsNext("Sit & Go"))
            {
                handRes.IsTourney = true;

                // We skip "Sit & Go" and space
                sr.Current.SkipAfter("Sit & Go").Skip(1);
            }
            else
            {
                handRes.IsTourney = false;
            }

            // FL and PL are only checked for Holdem games, within 30 characters, so an Omaha game
            // sets IsOmaha but is never flagged limit or pot-limit here.
            var isHoldem = sr.Current.Next("Texas Holdem");
            handRes.IsLimit = isHoldem && sr.Current.ContainsNext("FL", 30);
            handRes.IsPotLimit = isHoldem && sr.Current.ContainsNext("PL", 30);
            handRes.IsOmaha = sr.Current.Next("Omaha");

            // IsZoom is set when "fastforward" appears within the next 40 characters.
            handRes.IsZoom = sr.Current.ContainsNext("fastforward", 40);

            // reads tournament id
            if (handRes.IsTourney == true)
            {
                // The tournament id is only read when one of the game-type markers above was
                // found.
                sr.Current.SkipAfter("Tournament #").ReadTournamentId();
            }

            // parse played date timestamp
            sr.Current.SkipTo(sr.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(1).SkipSpaces();
            // The date is rebuilt from pieces taken after the last '-' on the line: the first word
            // and the word after the time are skipped, so the joined string matches DateFormat. If
            // parsing fails, DatePlayed is left unset and parsing goes on.
            if (DateTime.TryParseExact(
                sr.Current.SkipAfter(' ').ReadUntil(':') + sr.Current.ReadUntil(' ') + " "
                + sr.Current.Skip(1).SkipAfter(' ').ReadToEnd(),
                DateFormat,
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var datePlayed))
            {
                handRes.DatePlayed = datePlayed;
            }

            // parse tournament buy-in
            if (sr.Current.Stroke.IndexOf("Buy-in", 0, 50) != -1)
            {
                // A "Buy-in" within the first 50 characters also marks the hand as a tournament.
                // Its currency and buy-in are read after the first apostrophe from index 5 and the
                // space that follows it.
                sr.Current.SkipTo(5).SkipAfter('\'').SkipAfter(' ')
                    .ReadTournamentCurrency().ReadBuyin();

                handRes.IsTourney = true;
            }

            // parse table name 
            sr.Next();
            // For tournaments, the name is read after six characters up to ')', and the table
            // number is read after '#'.
            if (handRes.IsTourney == true)
            {
                sr.Current.Skip(6).ReadTableNameUntil(')')
                    .SkipAfter('#').ReadTableNumber();
                if (handRes.TableName.Contains('.'))
                {
                    // Each '.' not followed by a digit becomes ':', so decimal dots are kept. For
                    // example, "A.B 1.5" becomes "A:B 1.5". A final '.' is never checked, and the
                    // swap keeps the length, so the index stays valid.
                    for (int i = 0; i < handRes.TableName.Length - 1; i++)
                    {
                        if (handRes.TableName[i] == '.' && !handRes.TableName[i + 1].IsDigit())
                        {
                            handRes.TableName = handRes.TableName.Remove(i, 1).Insert(i, ":");
                        }
                    }
                }

                // For three-handed Sit & Go tables, only the text between the first '(' and the
                // next ')' is kept as the name.
                if (handRes.TableName.Contains("Sit & Go 3-Handed"))
                {
                    handRes.TableName = handRes.TableName.BetweenFirstAndNext("(", ")");
                }
            }
            else
            {
                // Cash table names end at '(' when one follows on the line, and at the first space
                // otherwise.
                sr.Current.Skip(6);
                if (sr.Current.ContainsNext('('))
                {
                    sr.Current.ReadTableNameUntil('(');
                }
                else
                {
                    sr.Current.ReadTableNameUntil(' ');
                }
            }

            // parse button seat
            sr.Current.SkipAfter("--")
                .Skip("Seat ".Length)
                .ReadButtonSeatNumber();

            // parse total seats  
            sr.Next().SkipAfter("/").ReadTableSize();

            // parse players
            handRes.PlayersParseData = sr.NextStartedWith("Seat ")
                .ToList(x => this.ReadPlayerOnSeat(x));
            // The seated players are registered with the reader so that later lines can be matched
            // to them. The table counts as anonymous when every seat, or all but one, has a
            // nickname starting with "Player"; for example, 5 of 6 seats is enough.
            sr.BindPlayers(handRes.PlayersParseData);

            // Anonymous table
            handRes.IsAnonimousTable =
                handRes.PlayersParseData.Count(x => x.Nickname.StartsWith("Player"))
                >= handRes.PlayersParseData.Count - 1;

            // to support planet converter
            var isSmallBlindPosted = false;
            // These flags follow the order of posts: the first small-blind and big-blind posts are
            // the regular blinds, antes count only before either of them, and posts after the big
            // blind may be out of queue.
            var isBigBlindPosted = false;
            foreach (var sReader in
                    sr.PlayersStrokesUntil(r => r.Next("** Dealing")))
            {
                // A line counts as a post only if the character after the skipped one is 'p';
                // skipping six more characters reaches the word that names the kind of post.
                sReader.Reader.Skip(1);
                if (sReader.Reader.Current == 'p')
                {
                    sReader.Reader.Skip(6);

                    // ante
                    if (!isSmallBlindPosted && !isBigBlindPosted && sReader.Reader.Next("ante"))
                    {
                        // Only the largest ante is kept: posts of 0.5 and then 1 leave Ante at 1.
                        var ante = sReader.Reader.Skip(6).ReadDouble();
                        if (handRes.Ante == null || handRes.Ante < ante)
                        {
                            handRes.Ante = ante;
                        }
                    }
                    else if (!isSmallBlindPosted && sReader.Reader.Next("small"))
                    {
                        // The amount from the post line only fills SBAmount when the header left
                        // it null.
                        if (handRes.SBAmount == null)
                        {
                            handRes.SBAmount = sReader.Reader.Skip(13).ReadDouble();
                        }

                        isSmallBlindPosted = true;

                        sReader.Player.PostedSmallBlind = true;
                    }
                    else if (!isBigBlindPosted && sReader.Reader.Next("big"))
                    {
                        isBigBlindPosted = true;
                        // As with the small blind, the big-blind amount from the post only fills
                        // BBAmount when it is still null.
                        if (handRes.BBAmount == null)
                        {
                            handRes.BBAmount = sReader.Reader.Skip(11).ReadDouble();
                        }

                        sReader.Player.PostedBigBlind = true;
                    }

                    // Planet converter build
                    else if (!(bool)handRes.IsTourney && isBigBlindPosted)
                    {
                        // In cash games, blinds posted after the big blind are out of queue. A "+
                        // dead" found after the nickname also flags a small blind, so a big blind
                        // plus dead money sets both flags.
                        if (sReader.Reader.Next("big blind"))
                        {
                            sReader.Player.PostedBigBlindOutOfQueue = true;
                        }
                        else if (sReader.Reader.Next("small blind"))
                        {
                            sReader.Player.PostedSmallBlindOutOfQueue = true;
                        }

                        if (sReader.Reader.Stroke.IndexOf(
                                "+ dead",
                                sReader.Player.Nickname.Length + 5,
                                StringComparison.Ordinal) != -1)

                        {
                            sReader.Player.PostedSmallBlindOutOfQueue = true;
                        }
                    }
                }
            }

            // if limit game big bet is generated (x2 BB)
            if (handRes.IsLimit == true)
            {
                // In limit games, a big blind of 2 gives a big bet of 4 and a small bet of 2; a
                // null big blind leaves both null.
                handRes.BigBetAmount = 2 * handRes.BBAmount;
                handRes.SmallBetAmount = handRes.BBAmount;
            }

            // Moves on one line, so the hero check below reads the line after the one where the
            // blind loop stopped.
            sr.MoveNext();

            // parse hero holecards
            if (sr.Current.Next("Dealt to"))
            {
                // Finds the hero by nickname and stores the cards between the brackets with spaces
                // and commas removed.
                sr.Current.Skip("Dealt to ".Length)
                    .ReadHeroPlayer(sr.PlayersSorted)
                    .PocketCards = this.ParsePocketCards(sr.Current.SkipAfter('[')).TryParsePocketCards();
            }

            // parse preflop
            currentStreet = new StreetParsedData { Street = Streets.Preflop };
            // Preflop is always added first. Actions go to currentStreet, which the handlers below
            // replace as each new street starts.
            handRes.StreetsParseData.Add(currentStreet);

            // The turn handler is only registered once a flop line is met, and the river handler
            // only after the turn, so streets are added in order. Skip(15) and Skip(16) move past
            // the fixed marker text before the board cards.
            sr.OnStartsWith(
                "** Dealing F",
                flop =>
                    {
                        currentStreet = handRes.AddNextStreet(
                            this.ParsePocketCards(flop.Current.Skip(15).SkipAfter('[')));

                        sr.OnStartsWith(
                            "** Dealing T",
                            turn =>
                                {
                                    currentStreet = handRes.AddNextStreet(
                                        this.ParsePocketCards(turn.Current.Skip(15).SkipAfter('[')));
                                    sr.OnStartsWith(
                                        "** Dealing R",
                                        river =>
                                            {
                                                currentStreet = handRes.AddNextStreet(
                                                    this.ParsePocketCards(
                                                        river.Current.Skip(16).SkipAfter('[')));
                                            });
                                });
                    });

            // Action lines run until "** Summary". Lines that match no seated player, and actions
            // that ReadAction rejects, are dropped.
            foreach (var currentStroke in sr.NextStrokesUntil(r => r.Next("** Summary")))
            {
                var player = currentStroke.ReadPlayer(sr.PlayersSorted);
                if (player != null)
                {
                    var act = this.ReadAction(new ActionStrokeReader(player, currentStroke));
                    if (act != null)
                    {
                        currentStreet.AddAction(act);
                    }
                }
            }

            // Summary
            var isWinnerFound = false;
            // Summary lines are of three kinds: per-player results, "Player " elimination lines
            // and "Bounty Won" lines.
            foreach (var currentStroke in sr.NextStrokesUntilEnd())
            {
                var summaryPlayer = currentStroke.ReadPlayer(sr.PlayersSorted);

                if (summaryPlayer != null)
                {
                    // The result text starts after the first comma and a space; "lost 3.5" gives
                    // an AmountWon of -3.5.
                    currentStroke.SkipAfter(',').Skip(1);

                    if (currentStroke.Next("lost"))
                    {
                        currentStroke.Skip("lost ".Length);
                        summaryPlayer.AmountWon = -currentStroke.ReadDouble();
                    }

                    currentStroke
                        .On(
                            "collected ",
                            h =>
                                {
                                    // The currency is taken from the line only for cash games, and
                                    // only the first time.
                                    if (!handRes.Currency.HasValue)
                                    {
                                        if (handRes.IsTourney == false)
                                        {
                                            handRes.Currency = currentStroke.ReadCurrencyFromStart();
                                        }
                                    }

                                    summaryPlayer.PotWonAtSd = h.ReadDouble();
                                    // Finding a "collected" line is what counts as a winner in the
                                    // check after the loop.
                                    isWinnerFound = true;
                                })
                        .On(
                            "net +",
                            h => { summaryPlayer.AmountWon = h.ReadDouble(); })

                        // Showdown
                        .On(
                            "[",
                            h =>
                                {
                                    // Cards shown at showdown only fill players whose cards are
                                    // still unknown, so the hero's dealt cards are kept.
                                    if (summaryPlayer.PocketCards == null)
                                    {
                                        summaryPlayer.PocketCards = this.ParsePocketCards(currentStroke).TryParsePocketCards();
                                    }
                                });

                    // Reading to the end and continuing keeps a player line out of the elimination
                    // and bounty checks.
                    currentStroke.ReadToEnd();
                    continue;
                }

                // eliminated
                if (currentStroke.Next("Player "))
                {
                    // Skips "Player " and records the finishing place, plus a prize when "and
                    // received" is present.
                    summaryPlayer = currentStroke.Skip(7).ReadPlayer(sr.PlayersSorted);
                    if (summaryPlayer != null)
                    {
                        currentStroke
                            .On(
                                "finished in ",
                                h =>
                                    {
                                        summaryPlayer.TournamentInfo.LeftTournament = true;
                                        summaryPlayer.TournamentInfo.Place = h.ReadInt();

                                        currentStroke.Contains(
                                            "and received",
                                            prize =>
                                                {
                                                    summaryPlayer.TournamentInfo.AddPrize(prize.ReadDouble());
                                                });
                                    });

                        continue;
                    }
                }

                if (currentStroke.Stroke.Contains("Bounty Won"))
                {
                    summaryPlayer = currentStroke.SkipAfter("!").SkipSpaces().ReadPlayer(sr.PlayersSorted);
                    if (summaryPlayer != null)
                    {
                        // The bounty amount is read from the start of the line and added to any
                        // earlier one, so bounties of 5 and 2.5 sum to 7.5.
                        summaryPlayer.TournamentInfo.Bounty = summaryPlayer.TournamentInfo.Bounty.GetValueOrDefault()
                                                              + currentStroke.ReturnOnStart().ReadDouble();
                    }
                }
            }

            // Without a "collected" line the hand is treated as incomplete, unless IsDynamic
            // allows it.
            if (!isWinnerFound && !this.IsDynamic)
            {
                throw new InvalidOperationException("Hand history is incomplete (no winner found)");
            }

            // Runs only after all out-of-queue flags have been set in the blind loop.
            handRes.CheckPlanetConverter();

            return handRes;
        }

        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            // The header line is handled as in Parse. This reader gets no result object, so values
            // are assigned explicitly.
            var handRes = new HandLightParseResult(Rooms.PartyPoker, hh, HhFormats.PartyPokerV2);
            if (!ss[0].StartsWith("***** Hand History For G"))
            {
                ss.RemoveAt(0);
            }

            var sr = new StrokesReader(ss);

            // Value throws if no game number can be read.
            handRes.GameNumber = sr.Current.Skip(18).SkipAfter("For Game ").ReadLong().Value;
            handRes.HhFormat = HhFormats.PartyPokerV2;

            // parse played date timestamp
            sr.Next();
            // As in Parse, the date is read from the line after the header.
            sr.Current.SkipTo(sr.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(1).SkipSpaces();
            if (DateTime.TryParseExact(
                sr.Current.SkipAfter(' ').ReadUntil(':') + sr.Current.ReadUntil(' ') + " "
                + sr.Current.Skip(1).SkipAfter(' ').ReadToEnd(),
                DateFormat,
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var datePlayed))
            {
                handRes.DatePlayed = datePlayed;
            }

            // parse players
            var players = sr.Skip(2).SkipUntil(x => x.StartsWith("Seat "), int.MaxValue).StartedWith("Seat ")
                .ToList(x => this.ReadPlayerOnSeat(x, false));
            // Players are read without stack sizes, after skipping two lines and any lines before
            // the first "Seat ".
            sr.BindPlayers(players);

            string sbName = null;
            // The small-blind owner is the first line before dealing that contains "small" and
            // starts with a seated player's name; later matches are ignored.
            foreach (var r in sr.NextStrokesUntil(x => x.Next("** Dealing")).Where(x => x.ContainsNext("small")))
            {
                var pl = r.ReadPlayer(sr);
                if (pl != null && r.ContainsNext("small"))
                {
                    sbName = pl.Nickname;
                    break;
                }
            }

            // Actions run from after the dealing marker to the first line starting with "*** ",
            // and are then grouped per player with the small-blind name.
            handRes.PlayersParseData = sr.SkipAfter(x => x.StartsWith("** Dealing"))
                .ActionStrokesUntil(x => x.Next("*** "))
                .Select(x => this.ReadAction(x)).NotNull().ToList().GetPlayerLightParseData(sbName);

            return handRes;
        }

        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize = true)
        {
            // A new PlayerSeatReader is made for each call, so no state carries over between
            // seats.
            return new PlayerSeatReader().ReadPlayerOnSeat(reader, readStacksize);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The reader starts after the nickname. "is all-In" marks an all-in without reading a
        /// type; otherwise the type is read, and null is returned when neither applies. Because of
        /// that check, Type.Value below is only read when Type is set. A raise amount is read after
        /// "to"; bet, call and all-in amounts are read after '('; folds and checks get no amount.
        /// Any accepted action marks the player as not sitting out.
        /// </summary>
        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            if (reader.Reader.Skip(1).Next("is all-In"))
            {
                reader.Action.IsAllin = true;
            }
            else
            {
                reader.Action.IsAllin = false;
                reader.ReadActionType();
            }

            if (!reader.Action.Type.HasValue && reader.Action.IsAllin != true)
            {
                return null;
            }

            if (readAmount)
            {
                if (reader.Action.Type == ActionTypes.Raise)
                {
                    // reraise
                    reader.Action.Amount = reader.Reader.SkipAfter("to").Skip(1).ReadDoubleFromCurrent();
                }
                else if (reader.Action.IsAllin == true
                         || reader.Action.Type.Value.IsFoldOrCheck() == false)
                {
                    // bet or call or all-in
                    reader.Action.Amount = reader.Reader.SkipAfter('(').ReadDouble();
                }
            }

            reader.Player.IsSittingOut = false;

            return reader.Action;
        }

        /// <summary>
        /// If the cursor already sits just past '[', reading starts there; otherwise it moves to
        /// '[' first. "[Ah, Kd]" becomes "AhKd".
        /// </summary>
        private string ParsePocketCards(StringReader h)
        {
            if (h.Previous == '[')
            {
                return h.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
            }

            return h.SkipAfter('[').ReadUntil(']').RemoveChar(' ').RemoveChar(',');
        }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// The copy keeps the same IsDynamic setting.
        /// </summary>
        public IHHParser Clone()
        {
            return new PartyPokerParserV2(this.IsDynamic);
        }

        #endregion
    }
}
