/*
 * Turns one PartyPoker-style hand history, given as a list of text lines, into either a full
 * HandParseResult or a lighter HandLightParseResult. Parse reads forward through a StrokesReader
 * in a fixed order: the header (game number, currency, tournament and game-type flags, buy-in,
 * date), then the table, button and size lines, then seats, blind posts, hero cards, board
 * streets, and the closing lines for showdowns, wins, finishes and bounties. Because reading only
 * moves forward, reordering steps makes later reads start at the wrong line. ReadAction and
 * ReadPocketCards serve both parse paths. IsDynamic decides whether a hand with no winner line is
 * rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;
using dalbeRel;
using LinqExtensions = Common.LinqExtensions;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Stateless apart from IsDynamic, so Clone only needs to copy that flag.
    /// </summary>
    public class PartyPokerParser : IHHParser
    {
        /// <summary>
        /// When true, Parse returns a result even if no "wins" line was seen, instead of throwing
        /// at the end.
        /// </summary>
        private bool _isDynamic;
        /// <summary>
        /// The two formats differ only in "dd" versus "d" for the day; both parse paths try
        /// DateFormat first and fall back to DateFormat1.
        /// </summary>
        public const string DateFormat = "dddd, MMMM dd, HH:mm:ss yyyy";
        public const string DateFormat1 = "dddd, MMMM d, HH:mm:ss yyyy";

        public bool IsDynamic
        {
            get { return _isDynamic; }
            set { _isDynamic = value; }
        }

        public PartyPokerParser(bool isDynamic = false)
        {
            IsDynamic = isDynamic;
        }

        /// <summary>
        /// If the first line does not match, the second line is indexed, so that case needs at
        /// least two lines.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            return strokes[0].StartsWith("***** Hand History for G") ||
                   strokes[1].StartsWith("***** Hand History for G");
        }

        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            HandParseResult result = new HandParseResult(Rooms.PartyPoker, hh, HhFormats.PartyPoker);

            // Only one leading line is dropped, so the header must be the first or second line;
            // this changes the caller's list.
            if (!ss[0].StartsWith("***** Hand History for G"))
                ss.RemoveAt(0);

            // Passing result makes the reader's Read* calls store their values straight into
            // result.
            StrokesReader strokes = new StrokesReader(ss, result);

            //***** Hand History for Game 82482907
            strokes.Current.Skip(18).SkipAfter("for Game ").ReadGameNumber();
            //$0.25/$0.50 Blinds No Limit Holdem - *** 3-21-5 8:27:57 ET - 2013
            strokes.Next().ReadCurrency();

            // A "Trny:" within 50 characters gives the tournament id; otherwise a "Sit & Go" on
            // the third or fourth line still marks a tournament.
            if (strokes.Current.ContainsNext("Trny:", 50))
            {
                result.IsTourney = true;
                strokes.Current.SkipAfter("Trny:").ReadTournamentId();
            }
            // $0.25/$0.50/$0.01 Blinds No Limit Holdem - Sit & Go (Normal, Ante Level 3) - *** 3-22-5 4:15:15 ET - 2013
            else if (strokes.Strokes[3].Contains("Sit & Go") || strokes.Strokes[2].Contains("Sit & Go"))
            {
                result.IsTourney = true;
            }

            // Each flag is a bounded look-ahead on the header line, so a match far along the line
            // is not seen.
            result.IsLimit = strokes.Current.ContainsNext("FL Texas", 30);
            result.IsPotLimit = strokes.Current.ContainsNext("PL Texas", 30);
            result.IsOmaha = strokes.Current.ContainsNext("Omaha", 30);
            result.IsZoom = strokes.Current.ContainsNext("fastforward", 40);

            //$30,000 Guaranteed Saturday #42 - Buy-in: 30/15 + 5 - *** 4-4-6 21:30:00 MSK - 2015
            if (strokes.Current.Stroke.IndexOf("Buy-in", 0, 50) != -1)
            {
                // A Buy-in on the header marks a tournament even without "Trny:" or "Sit & Go".
                strokes.Current.SkipTo(5).SkipAfter('\'').SkipAfter(' ').ReadTournamentCurrency().ReadBuyin();
                result.IsTourney = true;
            }
            else if (result.IsTourney == true)
            {
                // Tournaments found earlier read currency and buy-in from the same position as the
                // Buy-in case.
                strokes.Current.SkipTo(5).SkipAfter('\'').SkipAfter(' ').ReadTournamentCurrency().ReadBuyin();
            }

            // The date follows the last "-" on the line; Skip(2) steps over that dash and the
            // following space.
            strokes.Current.SkipTo(strokes.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(2);
            // The date string is the text before the time's first colon, the next seven
            // characters, then four characters read after skipping the next space-delimited token
            // and any spaces, which drops the word between the time and the year so the string
            // fits DateFormat.
            string dateStr = strokes.Current.ReadUntil(':') + strokes.Current.ReadNext(3 + 4);
            strokes.Current.SkipAfter(' ').SkipSpaces();
            dateStr += strokes.Current.ReadNext(4);
            DateTime dt;
            // If neither format matches, DatePlayed is left unset and parsing continues.
            if (DateTime.TryParseExact(dateStr, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                || DateTime.TryParseExact(dateStr, DateFormat1, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                result.DatePlayed = dt;

            // Moves to the table-name line.
            strokes.Skip(1);

            if (result.IsTourney == true)
            {
                result.TournamentInfo.IsDoubleOrNothing = strokes.Current.Stroke.Contains("Double or Nothing");

                // Takes the first configured featured name found anywhere on the table line, or
                // null if none match.
                result.TournamentInfo.UniqueTournamentName = ConfigFeaturedTournaments
                    .FeaturedTournamentsNames(Rooms.PartyPoker)
                    .FirstOrDefault(s => strokes.Current.Stroke.Contains(s));

                if (strokes.Current.ContainsNext("Turbo"))
                    result.TournamentInfo.SpeedType = TournamentSpeedTypes.Turbo;

                //PartyPoker SNG Table 50239763
                strokes.Current.Skip(6).ReadTableNameAfter(')').SkipAfter('#').ReadTableNumber();
                // A '.' becomes ':' only when the next character is not a digit, so "Name.Sub"
                // becomes "Name:Sub" while "1.5" stays; the name's length never changes, and a
                // trailing '.' is never examined because the loop stops one short.
                if (result.TableName.Contains('.'))
                {
                    for (int i = 0; i < result.TableName.Length - 1; i++)
                    {
                        if (result.TableName[i] == '.' && !result.TableName[i + 1].IsDigit())
                            result.TableName = result.TableName.Remove(i, 1).Insert(i, ":");
                    }
                }

                // For these tables only the text inside the first parentheses is kept as the name.
                if (result.TableName.Contains("Sit & Go 3-Handed"))
                {
                    result.TableName = result.TableName.BetweenFirstAndNext("(", ")");
                }

                // Tournament blinds come from the second line through a separate reader, so the
                // main reader's position is not moved.
                new StringReader(ss[1], result).SkipAfter("Blinds").ReadSBAmount().ReadBBAmount();
            }
            else
            {
                // PartyPoker Table 1
                // or PartyPoker Table Beluga (Deep Stack - Full Ring)
                strokes.Current.Skip(6);

                // PartyPoker Table Beluga (Deep Stack - Full Ring)
                if (strokes.Current.ContainsNext('('))
                    strokes.Current.ReadTableNameUntil('(');
                // PartyPoker Table 1
                else
                    strokes.Current.ReadTableNameUntil(' ');
            }

            // Seat 1 is the button
            strokes.Next().Skip(5).ReadButtonSeatNumber();
            // 10-Handed
            strokes.Next().Skip(25).SkipAfter('/').ReadTableSize();

            // Collects each consecutive "Seat " line, reading stacks as well.
            result.PlayersParseData = LinqExtensions.ToList(strokes.NextStartedWith("Seat "), (StringReader s) => ReadPlayerOnSeat(s, true));

            // Binding the seated players lets later lines be matched to a player by name.
            strokes.BindPlayers(result.PlayersParseData);
            // A table is anonymous when all players, or all but one, have names starting "Player";
            // with 6 seats, 5 such names give 5 >= 5, so true.
            result.IsAnonimousTable = result.PlayersParseData.Count(p => p.Nickname.StartsWith("Player")) >= result.PlayersParseData.Count - 1;

            // Blinds-Antes (100/200 -- 25 Ante): 
            if (result.IsTourney == true)
            {
                // Spaces are removed first so the single-character Skip calls step over the "/"
                // and "-" separators, e.g. "(100/200 -- 25 Ante)" becomes "100/200--25Ante".
                strokes.OnStartsWith("Blinds-Antes", h => {
                    StringReader blinds = new StringReader(h.Current.SkipAfter('(').ReadUntil(')').RemoveSpaces(), result);
                    blinds.ReadSBAmount().Skip(1).ReadBBAmount().Skip(1).ReadAnte();
                    });
                strokes.OnStartsWith("Blinds(",
                    h =>
                    {
                        StringReader blinds = new StringReader(h.Current.SkipAfter('(').ReadUntil(')').RemoveSpaces(), result);
                        blinds.ReadSBAmount().Skip(1).ReadBBAmount();
                    });

                // Used only when the header did not already supply the id.
                if (result.TournamentInfo.TournamentId == null)
                    strokes.OnStartsWith("Trny:", h => result.TournamentInfo.TournamentId = h.Current.ReadLong());
            }

            // The two flags make the first small-blind and big-blind posts the real blinds; antes
            // count only before either blind, and posts seen after the big blind in cash games are
            // treated as out-of-queue.
            bool isSmallBlindFound = false;
            bool isBigBlindFound = false;
            foreach (PlayerStrokeReader c in strokes.PlayersStrokesUntil(r => r.Next("** Dealing")))
            {
                c.Reader.Skip(1);
                // A 'p' here marks a "posts" line; Skip(1 + 5) moves past that word and its space.
                if (c.Reader.Current == 'p')
                {
                    c.Reader.Skip(1 + 5);
                    if (!isSmallBlindFound && !isBigBlindFound && c.Reader.Next("ante"))
                    {
                        double ante = c.Reader.Skip(6).ReadDouble();
                        // Keeps the largest ante posted; antes of 25, 25 and 10 leave Ante at 25.
                        if (result.Ante == null || result.Ante < ante)
                            result.Ante = ante;
                    }
                    else if (!isSmallBlindFound && c.Reader.Next("small"))
                    {
                        // Blind amounts already read from the header are not overwritten by the
                        // posted amounts.
                        if (result.SBAmount == null)
                            result.SBAmount = c.Reader.Skip(2 + 11).ReadDouble();
                        isSmallBlindFound = true;
                        c.Player.PostedSmallBlind = true;
                    }
                    else if (!isBigBlindFound && c.Reader.Next("big"))
                    {
                        isBigBlindFound = true;
                        if (result.BBAmount == null)
                            result.BBAmount = c.Reader.Skip(2 + 9).ReadDouble();
                        c.Player.PostedBigBlind = true;
                    }
                        //puts small blind $0.50 + dead $0.50
                    else if (result.IsTourney != true && isBigBlindFound)
                    {
                        if (c.Reader.Next("big blind"))
                            c.Player.PostedBigBlindOutOfQueue = true;
                            //$0.50
                        else if (c.Reader.Next("small blind"))
                            c.Player.PostedSmallBlindOutOfQueue = true;

                        //+ dead $0.50
                        if (c.Reader.Stroke.IndexOf("+ dead", 5 + c.Player.Nickname.Length, StringComparison.Ordinal) != -1) c.Player.PostedSmallBlindOutOfQueue = true;
                    }
                }
            }

            // IsLimit was always set above, so Value is safe to read; in limit games a big blind
            // of 0.50 gives a small bet of 0.50 and a big bet of 1.00.
            if (result.IsLimit.Value)
            {
                result.BigBetAmount = 2 * result.BBAmount;
                result.SmallBetAmount = result.BBAmount;
            }

            strokes.MoveNext();

            // The "Dealt to" line names the hero and gives the hero's pocket cards.
            if (strokes.Current.Next("Dealt to"))
                strokes.Current.Skip(1 + 8).ReadHeroPlayer(strokes.PlayersSorted)
                        .PocketCards = ZenreVex.Common.StringExtensions.TryParsePocketCards(ReadPocketCards(strokes.Current.SkipAfter('[')));

            // Preflop is added first; actions are appended to whatever currentStreet holds at the
            // time.
            StreetParsedData currentStreet = new StreetParsedData { Street = Streets.Preflop };
            result.StreetsParseData.Add(currentStreet);

            // The handlers are nested so a turn line counts only after a flop line and a river
            // line only after a turn line; each replaces currentStreet so later actions go to the
            // new street. The river skips 16 rather than 15 because "River" is one letter longer
            // than "Flop" and "Turn".
            strokes.OnStartsWith("** Dealing F", h =>
            {
                currentStreet = result.AddNextStreet(ReadPocketCards(h.Current.Skip(15).SkipAfter('[')), null);
                strokes.OnStartsWith("** Dealing T", h1 =>
                {
                    currentStreet = result.AddNextStreet(ReadPocketCards(h1.Current.Skip(15).SkipAfter('[')), null);
                    strokes.OnStartsWith("** Dealing R",
                        h2 => currentStreet = result.AddNextStreet(ReadPocketCards(h2.Current.Skip(16).SkipAfter('[')), null));
                });
            });

            bool isWinnerFound = false;

            foreach (StringReader c in strokes.NextStrokesUntilEnd())
            {
                // Lines that start with a known player are checked in order for not showing,
                // showing, winning and finishing; only if none match is the line read as an
                // action.
                PlayerParsedData player = c.ReadPlayer(strokes.PlayersSorted);
                if (player != null)
                {
                    // The ?? keeps the first cards recorded for a player, so a later line cannot
                    // replace them.
                    if (c.Contains("doesn't show", h => player.PocketCards = player.PocketCards ?? ZenreVex.Common.StringExtensions.TryParsePocketCards(ReadPocketCards(h))))
                        continue;

                    if (c.Contains("shows", h => player.PocketCards = player.PocketCards ?? ZenreVex.Common.StringExtensions.TryParsePocketCards(ReadPocketCards(h))))
                        continue;

                    if (c.Contains("wins", h => {
                        // Wins add up, so a player taking two pots gets their sum.
                        player.PotWonAtSd = player.PotWonAtSd + h.ReadDouble();
                        isWinnerFound = true;
                    }))
                        continue;

                    if (c.Contains("finished in ", h => {
                        player.TournamentInfo.LeftTournament = true;
                        player.TournamentInfo.Place = h.ReadInt();
                        // The prize is read only when the finish line also says "and received".
                        c.Contains("and received", h1 => player.TournamentInfo.AddPrize(h1.ReadDouble()));
                    }))
                        continue;

                    ActionParsedData action = ReadAction(new ActionStrokeReader(player, c), true);
                    if (action != null)
                        currentStreet.AddAction(action);
                }
                else
                {
                    //Player 1 finished in 1st place
                    if (c.Next("Player"))
                    {
                        // Lines starting "Player" that do not match a seated name directly are
                        // retried after skipping "Player " (7 characters).
                        if ((player = c.Skip(1 + 6).ReadPlayer(strokes.PlayersSorted)) != null)
                        {
                            c.On("finished in ", h => {
                                player.TournamentInfo.LeftTournament = true;
                                player.TournamentInfo.Place = h.ReadInt();
                                c.Contains("and received", h1 => player.TournamentInfo.AddPrize(h1.ReadDouble()));
                            });
                            continue;
                        }
                    }

                    if (c.Stroke.Contains("Bounty Won"))
                    {
                        // The bounty winner's name follows the "!"; the amount is then read from
                        // the start of the line and added to any earlier bounty.
                        if ((player = c.SkipAfter("!").SkipSpaces().ReadPlayer(strokes.PlayersSorted)) != null)
                        {
                            player.TournamentInfo.Bounty = (player.TournamentInfo.Bounty ?? 0) +
                                c.ReturnOnStart().ReadDouble();
                        }
                    }
                }
            }

            // A hand without any "wins" line is rejected unless the parser is dynamic.
            if (!isWinnerFound && !IsDynamic)
                throw new InvalidOperationException("Hand history is incomplete (no winner found)");

            result.CheckPlanetConverter();
            return result;
        }

        /// <summary>
        /// Reads only what a summary needs: game number, date, room, seated players without stacks,
        /// the small-blind player and the actions from dealing onward.
        /// </summary>
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            HandLightParseResult result = new HandLightParseResult(Rooms.PartyPoker, hh, HhFormats.PartyPoker);

            if (!ss[0].StartsWith("***** Hand History for G"))
                ss.RemoveAt(0);

            // Built without result, so each value here is stored into result explicitly.
            StrokesReader strokes = new StrokesReader(ss);
            result.GameNumber = (long)strokes.Current.Skip(18).SkipAfter("for Game ").ReadLong();
            result.HhFormat = HhFormats.PartyPoker;

            // Like Parse, LightParse drops one extra leading line, so the header is the first line.
            strokes.Next().SkipTo(strokes.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(1).SkipSpaces();

            DateTime dt;
            string dateStr = strokes.Current.ReadUntil(':') + strokes.Current.ReadNext(3 + 4) + strokes.Current.SkipAfter(' ').SkipSpaces().ReadNext(4);
            if (DateTime.TryParseExact(dateStr, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                || DateTime.TryParseExact(dateStr, DateFormat1, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                result.DatePlayed = dt;

            string roomAbbreviation = null;
            // The room is taken from the text after the first space up to '_' and used only if it
            // is shorter than 6 characters and a known abbreviation.
            strokes.Next().SkipAfter(' ').ReadUntil('_', out roomAbbreviation);
            if (roomAbbreviation != null && roomAbbreviation.Length < 6 && RoomsHelper.IsRoomAbbreviation(roomAbbreviation))
                result.Room = RoomsHelper.RoomFromAbbreviation(roomAbbreviation);

            // Skips two lines, then moves to the first "Seat " line and reads the seat lines that
            // follow, without stacks.
            List<PlayerParsedData> players = LinqExtensions.ToList(strokes.Skip(2).SkipUntil((string s) => s.StartsWith("Seat "), int.MaxValue).StartedWith("Seat "), (StringReader s) => ReadPlayerOnSeat(s, false));
            strokes.BindPlayers(players);

            // Only the first blind line that mentions "small" and names a known player sets the
            // small-blind nickname, which the helper receives with the actions.
            string sbPlayerNickname = null;
            foreach (
                StringReader c in
                    strokes.NextStrokesUntil((StringReader r) => r.Next("** Dealing")).Where(s1 => s1.ContainsNext("small")))
            {
                PlayerParsedData p;
                if ((p = c.ReadPlayer(strokes)) != null && c.ContainsNext("small"))
                {
                    sbPlayerNickname = p.Nickname;
                    break;
                }
            }

            // Actions run from after the "** Dealing" line up to the first line starting "*** ";
            // lines that are not actions become null and are dropped.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
               strokes
                   .SkipAfter((string s) => s.StartsWith("** Dealing"))
                   .ActionStrokesUntil((StringReader s) => s.Next("*** "))
                   .Select(a => ReadAction(a, true))
                   .NotNull()
                   .ToList(), sbPlayerNickname);

            return result;
        }

        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize = true)
        {
            // A new PlayerSeatReader is made for each call.
            return new PlayerSeatReader().ReadPlayerOnSeat(reader, readStacksize);
        }

        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            // An all-in line has no action type of its own, so the type is read only otherwise.
            if (reader.Reader.Skip(1).Next("is all-In"))
            {
                reader.Action.IsAllin = true;
            }
            else
            {
                reader.Action.IsAllin = false;
                reader.ReadActionType();
            }

            // Returns null when the line is neither a known action nor an all-in, so callers can
            // skip it.
            if (reader.Action.Type == null && !reader.Action.IsAllin.Value)
                return null;

            // Fold and check carry no amount; every other action and every all-in reads its amount
            // from after the next '['.
            if (readAmount && (reader.Action.IsAllin.Value || !reader.Action.Type.Value.IsFoldOrCheck()))
                reader.Action.Amount = reader.Reader.SkipAfter('[').ReadDouble();

            // Any recognised action shows the player is active in the hand.
            reader.Player.IsSittingOut = false;
            return reader.Action;
        }

        #region BOTTOM

        private string ReadPocketCards(StringReader h)
        {
            // Handles readers positioned either just past '[' or before it; spaces and commas are
            // removed, so "[ Ah, Kd ]" gives "AhKd".
            if (h.Previous == '[')
                return h.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
            return h.SkipAfter('[').ReadUntil(']').RemoveChar(' ').RemoveChar(',');
        }

        public IHHParser Clone()
        {
            return new PartyPokerParser(IsDynamic);
        }

        #endregion
    }

}
