/*
 * Parses Winamax text hand histories, either fully into a HandParseResult or lightly into a
 * HandLightParseResult, walking the stroke list line by line with a StrokesReader. Parse reads the
 * header lines, then seats, hero cards, blinds and antes, then the actions street by street, and
 * finally the summary for rake, shown cards and winnings. LightParse reads only the game number,
 * date, seated players, the small-blind poster and preflop action types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;
using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Keeps no per-hand state, so Clone can return a new instance.
    /// </summary>
    public class WinamaxParser : IHHParser
    {
        /// <summary>
        /// Format for the date that follows the dash on the first header line.
        /// </summary>
        public const string DatePlayedFormat = "yyyy/MM/dd H:mm:ss";

        /// <summary>
        /// Only the first stroke is checked for the room prefix.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            return strokes[0].StartsWith("Winamax");
        }

        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandParseResult(Rooms.Winamax, hh, HhFormats.Winamax);
            var reader = new StrokesReader(ss, result);

            // After the fixed-width prefix, each marker present sets its flag. "5 Card Omaha " is
            // checked before "Omaha " so a five-card hand is not also flagged as plain Omaha.
            reader.Current.Skip(13)
                .On("Go Fast", reader1 => { result.IsZoom = true; })
                .On("Tournament", reader1 =>
                {
                    result.IsTourney = true;
                    // For tournaments, reads buy-in and currency after "buyIn:", then the rake
                    // that follows the '+'.
                    reader1.SkipAfter("buyIn:").ReadBuyin().ReadTournamentCurrency().SkipAfter('+').Skip().ReadTournamentRake();
                })
                .On("5 Card Omaha ", reader1 => { result.IsOmahaFive = true; })
                .On("Omaha ", reader1 =>
                {
                    if (result.IsOmahaFive != true) result.IsOmaha = true;
                })
                ;

            result.GameNumber = ReadGamenumber(reader.Current.SkipAfter('#'));

            // One slash in the parenthesised stakes means "SB/BB". Any other count is read as
            // ante, then SB, then BB, so "a/b/c" yields ante a, SB b, BB c.
            string sbbb = reader.Current.SkipAfter('(').ReadUntil(')');
            if (sbbb.CountOf('/') == 1)
                new StringReader(sbbb, result).ReadSBAmount().ReadBBAmount();
            else
                new StringReader(sbbb, result).ReadAnte().ReadSBAmount().ReadBBAmount();

            // Reads the currency positioned relative to the closing parenthesis, then the date
            // after the following dash.
            reader.Current.SkipAfter(')').MoveBack(2).ReadCurrency()
                .SkipAfter('-').Skip().ReadDatePlayed(DatePlayedFormat);


            reader.Next()
                .Skip(8);

            if (result.IsTourney == true)
            {
                // Tournament table names run up to the last apostrophe on the line. The reader
                // then restarts the line to read the tournament id inside the parentheses and the
                // table number after '#'.
                reader.Current.ReadTableNameUntil(reader.CurrentStroke.LastIndexOf('\'')).ReturnOnStart()
                    .Skip(8)
                    .SkipAfter('(').ReadTournamentId().SkipAfter('#');
                // A table number written as "0'" is stored as 0 directly.
                if (reader.Current.Next("0'"))
                    result.TableNumber = 0;
                else reader.Current.Skip().ReadTableNumber();
            }
            else
                reader.Current.ReadTableNameUntil('\'');

            // Reads the table size, then the button seat after '#'.
            reader.Current.Skip().ReadTableSize().SkipAfter('#').ReadButtonSeatNumber();

            result.PlayersParseData = reader.NextStartedWith("Seat ").ToList(
                stringReader => ReadPlayer(stringReader));

            // Binding lets later lines be matched to seated players by nickname.
            reader.BindPlayers(result.PlayersParseData);

            // A table counts as anonymous when a nickname is "Incognito " plus at most two
            // characters, so "Incognito 12" (12 chars) matches.
            result.IsAnonimousTable = result.PlayersParseData.Any(data => data.Nickname.StartsWith("Incognito ") && data.Nickname.Length <= "Incognito ".Length + 2);

            reader.OnStartsWith($"Dealt to", reader1 =>
            {
                // Skips the 9 characters of "Dealt to " to reach the hero's nickname.
                var player = reader1.Current.Skip(9).ReadPlayer(reader1.PlayersSorted);
                player.IsHero = true;
                result.HeroName = player.Nickname;
                player.PocketCards = ReadCardsString(reader1.Current.SkipAfter('[')).TryParsePocketCards();
            });

            // first turns true on the small-blind post, after which ante lines are no longer
            // checked. posted turns true on the big-blind post, after which any further blind post
            // is marked as out of queue.
            bool first = false, posted = false;
            foreach (PlayerStrokeReader playerReader in reader.MoveNext().PlayersStrokesUntil(s => s.Next("*** PRE")))
            {
                if (!first)
                    playerReader.Reader.On("ante",
                        reader1 =>
                        {
                            double ante = reader1.Skip().ReadDouble();
                            // Keeps the largest ante seen across players.
                            if (result.Ante is null || result.Ante < ante)
                                result.Ante = ante;
                        });

                if (!posted)
                    playerReader.Reader
                        .On("posts small",
                            reader1 =>
                            {
                                first = true;
                                playerReader.Player.PostedSmallBlind = true;
                            })
                        .On("posts big",
                            reader1 =>
                            {
                                posted = true;
                                playerReader.Player.PostedBigBlind = true;
                            });
                else
                    playerReader.Reader
                        .On("big", reader1 => { playerReader.Player.PostedBigBlindOutOfQueue = true; })
                        .On("small", reader1 => { playerReader.Player.PostedSmallBlindOutOfQueue = true; });
            }

            reader.MoveNext();

            StreetParsedData streetParsedData = new StreetParsedData { Street = Streets.Preflop };
            // raise records whether a bet was already made on the current street; each street
            // header resets it.
            bool raise = false;

            result.StreetsParseData.Add(streetParsedData);
            // Street handlers are nested, so TURN is only recognised after FLOP and RIVER after
            // TURN. Each adds a street with its board cards and redirects streetParsedData.
            reader.OnStartsWith("*** FLOP", reader1 =>
            {
                streetParsedData = result.AddNextStreet(ReadCardsString(reader1.Current.Skip(10).SkipAfter('[')));
                raise = false;
                reader.OnStartsWith("*** TURN", reader2 =>
                {
                    streetParsedData = result.AddNextStreet(ReadCardsString(reader2.Current.Skip(10).SkipAfter('[').SkipAfter('[')));
                    raise = false;
                    reader.OnStartsWith("*** RIVER", reader3 =>
                    {
                        streetParsedData = result.AddNextStreet(ReadCardsString(reader2.Current.Skip(10).SkipAfter('[').SkipAfter('[')));
                        raise = false;
                    });
                });
            });
            // Collects actions until the showdown or summary header.
            foreach (ActionStrokeReader actionReader in reader.ActionStrokesUntil(s => s.Next("*** SHOW") || s.Next("*** SUM")))
            {
                ActionParsedData actionParsedData = ReadAction(actionReader);
                if (actionParsedData != null)
                {
                    // Only the first bet on a street stays a Bet; with bets of 2 then 6, the
                    // second becomes a Raise.
                    if (actionParsedData.Type == ActionTypes.Bet)
                    {
                        if (raise)
                        {
                            actionParsedData.Type = ActionTypes.Raise;
                        }
                        else raise = true;
                    }
                    streetParsedData.AddAction(actionParsedData);
                }
            }

            // end turns true only when a summary seat line contains "won ". Without one the hand
            // is rejected as incomplete.
            bool end = false;
            reader.SkipAfter(s => s.StartsWith("*** SUM"));
            // Reads the rake from the summary header line.
            reader.Current.ReadRakeAfter("Rake ");
            foreach (StringReader stringReader in reader.SkipUntil(s => s.StartsWith("Seat "), int.MaxValue).StartedWith("Seat "))
            {
                // Seat lines whose number cannot be read are skipped.
                int? seatNmb = stringReader.Skip(5).ReadInt();
                if (!seatNmb.HasValue) continue;

                PlayerParsedData playerParsedData = result.PlayersParseData.First(data => data.SeatNmb == seatNmb.Value);
                if (playerParsedData is null) continue;

                stringReader.On("[",
                    reader1 =>
                    {
                        // Cards already known, such as the hero's, are kept; otherwise the shown
                        // cards are read.
                        playerParsedData.PocketCards = playerParsedData.PocketCards ?? ReadCardsString(reader1).TryParsePocketCards();
                    })
                    .On("won ",
                        reader1 =>
                        {
                            // Winnings are added, not assigned.
                            playerParsedData.PotWonAtSd += reader1.ReadDouble();
                            end = true;
                        });
            }

            if (!end)
                throw new InvalidOperationException("Hand History is incomplete");

            return result;
        }

        /// <summary>
        /// Delegates seat-line parsing; LightParse passes readStack false.
        /// </summary>
        private PlayerParsedData ReadPlayer(StringReader reader, bool readStack = true)
        {
            return new PlayerSeatReader().ReadPlayerOnSeat(reader, readStack, false);
        }

        /// <summary>
        /// Returns null for lines whose action type cannot be read, and callers drop those. With
        /// readAmount false, only the type and all-in flag are filled.
        /// </summary>
        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            reader.Reader.Skip();

            reader.ReadActionType();

            if (reader.Action.Type is null) return null;

            if (readAmount)
            {
                // For raises, the amount is the number that follows the next 'o' after the action
                // word. Folds and checks carry no amount.
                if (reader.Action.Type.Value == ActionTypes.Raise)
                    reader.Action.Amount = reader.Reader.SkipAfter('o').Skip().ReadDouble();
                else if (!reader.Action.Type.Value.IsFoldOrCheck())
                    reader.Action.Amount = reader.Reader.Skip().ReadDouble();
            }

            // An action followed by " and is" is flagged as all-in.
            reader.Action.IsAllin = reader.Reader.Next(" and is");
            // Any recorded action marks the player as not sitting out.
            reader.Player.IsSittingOut = false;
            return reader.Action;
        }

        /// <summary>
        /// When the reader is already just past '[', it reads up to ']' and strips spaces and
        /// commas. Otherwise it first seeks '[' and strips only spaces, so "[Ah Kd]" becomes
        /// "AhKd".
        /// </summary>
        public string ReadCardsString(StringReader reader)
        {
            if (reader.Previous == '[')
            {
                return reader.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
            }
            return reader.SkipAfter('[').ReadUntil(']').RemoveChar(' ');
        }

        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            HandLightParseResult result = new HandLightParseResult(Rooms.Winamax, hh, HhFormats.Winamax);
            StrokesReader reader = new StrokesReader(ss);

            result.GameNumber = ReadGamenumber(reader.Current.SkipAfter('#'));
            // The date is read after the last '-' on the first line.
            reader.Current.SkipTo(reader.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal))
                .Skip().ReadDateTime(DatePlayedFormat, datetime => { result.DatePlayed = datetime; });

            // Seats are read after skipping two strokes, without stacks.
            var players = reader.Skip(2).StartedWith("Seat ").ToList(stringReader => ReadPlayer(stringReader, false));

            reader.BindPlayers(players);

            string smallBlindNickname = null;
            // Finds the first pre-deal line mentioning "small" that resolves to a player, and
            // records that nickname as the small-blind poster.
            foreach (StringReader stringReader in
                reader.NextStrokesUntil(reader1 => reader1.Next("*** PRE")).Where(reader1 => reader1.ContainsNext("small")))
            {
                PlayerParsedData playerParsedData = stringReader.ReadPlayer(reader);
                if (playerParsedData != null && stringReader.ContainsNext("small"))
                {
                    smallBlindNickname = playerParsedData.Nickname;
                    break;
                }
            }

            reader.SkipAfter(s => s.StartsWith("*** PRE-FLOP"));

            // Preflop actions are read without amounts and aggregated per player, with the
            // small-blind nickname passed along.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
                reader.ActionStrokesUntil(reader1 => reader1.Next("*** "))
                    .Select(reader1 => ReadAction(reader1, false)).NotNull().ToList(), smallBlindNickname);

            return result;
        }

        /// <summary>
        /// The game number is built from three dash-separated parts: the third part, the last three
        /// digits of the first, and the second padded or trimmed to six digits.
        /// </summary>
        public long ReadGamenumber(StringReader reader)
        {
            string part0 = reader.ReadUntil('-');
            string part1 = reader.Skip().ReadUntil('-');
            if (part1.Length > 6)
                part1 = part1.Substring(part1.Length - 6, 6);
            else
                for (int i = part1.Length; i < 6; i++)
                    part1 = "0" + part1;

            // For "123456789-42-1600 ", the result is "1600" + "789" + "000042", which is
            // 1600789000042.
            return (reader.Skip().ReadUntil(' ') + part0.Substring(part0.Length - 3) + part1).ToLong();
        }

        public IHHParser Clone()
        {
            return new WinamaxParser();
        }
    }
}
