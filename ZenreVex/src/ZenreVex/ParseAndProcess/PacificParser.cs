/*
 * Parses Pacific hand histories that arrive as a list of lines. Parse takes the full route in
 * order: header, tournament or cash table line, button, seats, blind and ante posts, hero cards,
 * board streets, actions, then summary. It throws if the summary has no "collected" line.
 * LightParse reads only the game number, the date, a possible room taken from the table-name
 * prefix, the seats, the small-blind poster and the action types without amounts. CanParse picks
 * the format from the first line, and CorrectSeatNumbers renumbers sparse seats.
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
using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    public class PacificParser : IHHParser
    {
        private const string DATE_HISTORY_FORMAT = "dd MM yyyy H:mm:ss";

        /// <summary>
        /// Accepts a first line that contains "Hand History for G", unless that line begins with
        /// "***** Hand His".
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes) =>
            strokes[0].Contains("Hand History for G") && !strokes[0].StartsWith("***** Hand His");

        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandParseResult(Rooms.Pacific, hh, Poker.Enums.HhFormats.Pacific);
            var reader = new PacificStrokesReader(ss, result);

            result.IsZoom = reader.Current.ContainsNext("Snap", 40);
            result.GameNumber = reader.Current.SkipAfter("for Game ").ReadLongFromCurrent().Value;
            reader.Next();
            result.IsLimit = reader.CurrentStroke.Contains("Fix Limit");
            result.IsOmaha = reader.CurrentStroke.Contains("Omaha");
            // The blinds are read in order from the second line. ReturnOnStart then rewinds so the
            // currency can be read from the line start, and the date follows "***".
            result.SBAmount = reader.Current.ReadDouble();
            result.BBAmount = reader.Current.ReadDouble();
            result.Currency = reader.Current.ReturnOnStart().ReadCurrencyFromStart();
            result.DatePlayed = reader.Current.SkipAfter("***").Skip(1).ReadDateTime(DATE_HISTORY_FORMAT);

            // A third line starting with "Tour" marks a tournament. Those hands drop the currency
            // read from the blinds line.
            if (reader.Next().Stroke.StartsWith("Tour"))
            {
                result.IsTourney = true;
                result.Currency = null;
                result.TournamentInfo.TournamentId = reader.Current.Skip(12).ReadLongFromCurrent();
                result.TournamentInfo.IsFreeroll = reader.Current.Skip(1).Next("Free");

                // Read buyin
                reader.Current.ReadTournamentCurrency();
                // IsFreeroll is compared with != true, so both false and null lead to reading a
                // buy-in.
                if (result.TournamentInfo.IsFreeroll != true)
                    reader.Current.ReadBuyin();

                // Read rake
                if (reader.Current.Skip(1).Next('+'))
                {
                    if (result.TournamentInfo.IsFreeroll != true)
                        reader.Current.Skip(2).ReadTournamentRake(); 
                }

                // Read table number
                reader.Current.SkipAfter('#').ReadTableNumber();

                // Read table size
                if (reader.Current.SkipAfter("Max").HasCurrent)
                {
                    // Steps back from the position after "Max", then skips to the next space and
                    // reads the seat count that comes before "Max".
                    reader.Current.Index -= 8;
                    result.TableSize = reader.Current.SkipAfter(' ').ReadIntFromCurrent();
                }

                // Tournament table names are built from the tournament id and the table number,
                // not read from the text.
                result.TableName = $"ID #{result.TournamentInfo.TournamentId} Table #{result.TableNumber}";
            }
            else
            {
                // Read table name
                if (reader.Current.Skip(10).SkipAfter(" Max ").HasCurrent)
                {
                    // After SkipAfter(' '), Index sits just past the space before the seat count.
                    // Substring(6, Index - 7) therefore takes characters 6 to Index - 2 and leaves
                    // that space out. Without " Max ", the name runs from character 6 up to '('.
                    reader.Current.MoveBack(8).SkipAfter(' ');
                    result.TableName = reader.CurrentStroke.Substring(6, reader.Current.Index - 7).Trim();
                    result.TableSize = reader.Current.ReadIntFromCurrent();
                }
                else
                    result.TableName = reader.Current.ReturnOnStart().Skip(6).ReadUntil('(').TrimEnd();

                // Read currency
                if (reader.Current.ContainsNext("Play Money"))
                    result.Currency = Currencies.PlayMoney;
            }

            // Read button
            reader.Next().Skip(5).ReadButtonSeatNumber();

            // Read players
            result.PlayersParseData = reader.MoveNext().NextStartedWith("Seat ").ToList(s => ReadPlayerOnSeat(s));

            CorrectSeatNumbers(result);
            reader.BindPlayers(result.PlayersParseData);

            // The first small-blind and big-blind posts are the regular blinds. Once the small
            // blind and either the big blind or the proxy flag are found, any later blind post
            // counts as out of queue. Antes are only counted while neither blind has been seen.
            var bbFound = false;
            var sbFound = false;

            foreach (var stroke in reader.PlayersStrokesUntil(s => s.Next("** Dealing")))
            {
                stroke.Skip();

                // A fold before dealing marks the player as sitting out. ReadAction clears that
                // flag if the player acts later, and cash hands then drop whoever is still
                // flagged.
                if (stroke.Reader.Next("folds"))
                {
                    stroke.Player.IsSittingOut = true;
                    continue;
                }

                // Only lines whose current character is 'p' are treated as posts; all other lines
                // are ignored.
                if (stroke.Reader.Current != 'p')
                    continue;

                stroke.Reader.Skip(6);

                // Ante, BB, SB
                if (!bbFound && !sbFound && stroke.Reader.Next("ante"))
                {
                    var amount = stroke.Reader.Skip(6).ReadDouble();

                    // Keeps the largest ante seen. For example, 0.5 followed by 0.25 leaves Ante
                    // at 0.5.
                    if (result.Ante != null && result.Ante >= amount)
                        continue;

                    result.Ante = amount;
                }
                else if (!sbFound && stroke.Reader.Next("small"))
                {
                    sbFound = true;
                    stroke.Player.PostedSmallBlind = true;
                }
                else if (!bbFound && !result.BBPosterFoundPacificProxy && stroke.Reader.Next("big"))
                {
                    stroke.Player.PostedBigBlind = true;
                    bbFound = true;
                }
                else if (sbFound && (bbFound || result.BBPosterFoundPacificProxy))
                {
                    if (stroke.Reader.Next("big"))
                    {
                        stroke.Player.PostedBigBlindOutOfQueue = true;
                    }
                    else if (stroke.Reader.Next("small"))
                    {
                        stroke.Player.PostedSmallBlindOutOfQueue = true;
                    }
                    else if (stroke.Reader.ContainsNext("dead blind"))
                    {
                        stroke.Player.PostedBigBlindOutOfQueue = true;
                        stroke.Player.PostedSmallBlindOutOfQueue = stroke.Reader.ContainsNext('+');
                    }
                }
            }

            if (result.IsCash)
            {
                reader.RemoveSitoutedPlayers();
            }

            // In limit games the small bet equals the big blind and the big bet is twice it. For
            // example, BB 2 gives a small bet of 2 and a big bet of 4.
            if (result.IsLimit == true)
            {
                result.BigBetAmount = result.BBAmount.Value * 2;
                result.SmallBetAmount = result.BBAmount.Value;
            }

            reader.Skip();

            // The "Dealt to" line names the hero, and the bracketed cards are parsed as that
            // player's pocket cards.
            if (reader.Current.Next("Dealt to"))
            {
                // Get hero cards
                reader.Current.Skip(9).ReadHeroPlayer(reader.PlayersSorted).PocketCards = 
                    ZenreVex.Common.StringExtensions.TryParsePocketCards(ReadCardStroke(reader.Current)); 
            }

            // Preflop is always added first. The turn callback is registered only inside the flop
            // callback, and the river callback only inside the turn callback.
            var street = new StreetParsedData { Street = Streets.Preflop };
            result.StreetsParseData.Add(street);

            // Read flop
            reader.OnStartsWith("** Dealing flop **", r =>
            {
                street = result.AddNextStreet(ReadCardStroke(r.Current.Skip(15)));

                // Read turn
                reader.OnStartsWith("** Dealing turn **", turnReader =>
                {
                    street = result.AddNextStreet(ReadCardStroke(turnReader.Current.Skip(15)));

                    // Read river
                    reader.OnStartsWith("** Dealing river **", riverReader =>
                    {
                        street = result.AddNextStreet(ReadCardStroke(turnReader.Current.Skip(16)));
                    });
                });
            });

            ActionStrokeReader lastReader = null;
            Streets lastStreet = default;
            // Skips a line identical to the previous accepted action on the same street. The first
            // action is compared against a null reader, so it is never skipped.
            foreach (var readerStroke in reader.ActionStrokesUntil(s => s.Next("** Summary")))
            {
                // Filter double actions
                if (lastStreet == street.Street && readerStroke.Reader.Stroke == lastReader?.Reader.Stroke)
                    continue;

                var action = ReadAction(readerStroke);
                // Lines with an unknown action type are neither added nor remembered for the
                // duplicate check.
                if (action == null) continue;
                lastStreet = street.Street;
                lastReader = readerStroke;
                street.AddAction(action);
            }

            var isSummaryReaded = false;
            if (reader.Current.Next("** Summary"))
            {
                // "shows" or "mucks" sets pocket cards only when they are still null, so the
                // hero's dealt cards are kept. Each "collected" amount is added to PotWonAtSd.
                foreach (var stroke in reader.MoveNext().PlayersStrokesUntilEnd())
                {
                    stroke.Skip();
                    if (stroke.Reader.Next("shows") || stroke.Reader.Next("mucks"))
                        stroke.Player.PocketCards = stroke.Player.PocketCards ?? 
                            ZenreVex.Common.StringExtensions.TryParsePocketCards(ReadCardStroke(stroke.Skip(6).Reader.Skip(1))); 
                    else if (stroke.Reader.Next("collected"))
                    {
                        stroke.Player.PotWonAtSd += stroke.Reader.Skip(10).ReadDouble();
                        isSummaryReaded = true;
                    }
                }
            }

            // With no "collected" line, or no summary at all, the hand is rejected as incomplete.
            if (!isSummaryReaded)
                throw new InvalidOperationException("Hand History is incomplete");

            result.CheckPlanetConverter();

            return result;
        }

        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandLightParseResult(Rooms.Pacific, hh, Poker.Enums.HhFormats.Pacific);
            var reader = new StrokesReader(ss);

            // Uses a plain StrokesReader. The game number comes from the first line and the date
            // from the second.
            result.GameNumber = reader.Current.SkipAfter("for Game").ReadLong().Value;
            result.DatePlayed = reader.Next().SkipAfter("*** ").ReadDateTime(DATE_HISTORY_FORMAT);

            // Try parse room by spinner
            reader.Next().SkipAfter(' ').ReadUntil('_', out string spinner);
            if (spinner != null && spinner.Length < 6 && RoomsHelper.IsRoomAbbreviation(spinner))
            {
                result.Room = RoomsHelper.RoomFromAbbreviation(spinner);
                result.HhFormat = Poker.Enums.HhFormats.Pacific;
            }

            // Seats are read with fullRead false, via ReadPlayerOnSeatShort.
            var playerDatas = reader.Skip(2).SkipUntil(s => s.StartsWith("Seat"))
                                    .StartedWith("Seat ")
                                    .ToList(ReadPlayerOnSeatShort);

            reader.BindPlayers(playerDatas);

            //Parse SB
            string smallBlindNickname = null;
            // Takes the first pre-deal line that mentions "small" and resolves to a player, then
            // stops looking.
            foreach (var sts in reader.NextStrokesUntil(s => s.Next("** Dealing")).Where(s => s.ContainsNext("small")))
            {
                var player = sts.ReadPlayer(reader);
                if (player != null && sts.ContainsNext("small"))
                {
                    smallBlindNickname = player.Nickname;
                    break;
                }
            }

            // Collects action types from the first "** Dealing" line up to the next line starting
            // "**". Lines of unknown type are dropped before the small-blind nickname is passed to
            // the helper.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(reader
                .SkipAfter(s => s.StartsWith("** Dealing"))
                .ActionStrokesUntil(s => s.Next("**"))
                .Select(ReadActionWithoutAmount)
                .NotNull().ToList(), smallBlindNickname);

            return result;
        }

        /// <summary>
        /// Skips one character before reading the verb. The amount follows '[' and is not read for
        /// folds and checks or when readAmount is false. A recognized action also clears the
        /// player's sitting-out flag.
        /// </summary>
        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            reader.Reader.Skip(1);
            reader.ReadActionType();
            if (!reader.Action.Type.HasValue)
                return null;

            if (readAmount && !ActionTypesExtensions.IsFoldOrCheck(reader.Action.Type.Value))
                reader.Action.Amount = reader.Reader.SkipAfter('[').ReadDouble();

            reader.Player.IsSittingOut = false;
            return reader.Action;
        }

        #region private

        private PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool fullRead = true) =>
            new PlayerSeatReader().ReadPlayerOnSeat(reader, fullRead, true);

        private PlayerParsedData ReadPlayerOnSeatShort(StringReader reader) => ReadPlayerOnSeat(reader, false);

        private ActionParsedData ReadActionWithoutAmount(ActionStrokeReader reader) => ReadAction(reader, false);

        /// <summary>
        /// If the previous character is already '[', reading starts in place; otherwise it first
        /// skips to '['. The text up to ']' then loses its spaces and commas, so "Ah, Kd" becomes
        /// "AhKd".
        /// </summary>
        private string ReadCardStroke(StringReader reader)
        {
            if (reader.Previous == '[')
                return reader.ReadUntil(']').RemoveChar(' ').RemoveChar(',');

            return reader.SkipAfter('[').ReadUntil(']').RemoveChar(' ').RemoveChar(',');
        }

        /// <summary>
        /// Renumbers seats into a compact range. At 8-max, seats 1 to 3 stay, 5 to 8 drop by one
        /// and 10 becomes 8. Other sizes under 9 are left alone if anyone sits on 3, 5 or 8;
        /// otherwise 4, 6, 7 and 9 become 3, 4, 5 and 6, so seats 1, 2, 4, 6, 7 and 9 become 1 to
        /// 6.
        /// </summary>
        private void CorrectSeatNumbers(HandParseResult result)
        {
            if (result.TableSize == 8)
            {
                foreach (var playerData in result.PlayersParseData)
                {
                    if (playerData.SeatNmb <= 3)
                        continue;

                    if (playerData.SeatNmb == 5)
                        playerData.SeatNmb = 4;
                    else if (playerData.SeatNmb == 6)
                        playerData.SeatNmb = 5;
                    else if (playerData.SeatNmb == 7)
                        playerData.SeatNmb = 6;
                    else if (playerData.SeatNmb == 8)
                        playerData.SeatNmb = 7;
                    else if (playerData.SeatNmb == 10)
                        playerData.SeatNmb = 8;
                }

                return;
            }

            if (result.TableSize < 9)
            {
                if (result.PlayersParseData.Any(data => data.SeatNmb == 3 || data.SeatNmb == 5 || data.SeatNmb == 8))
                    return;

                foreach (var playerData in result.PlayersParseData)
                {
                    if (playerData.SeatNmb <= 2)
                        continue;

                    if (playerData.SeatNmb == 4)
                        playerData.SeatNmb = 3;
                    else if (playerData.SeatNmb == 6)
                        playerData.SeatNmb = 4;
                    else if (playerData.SeatNmb == 7)
                        playerData.SeatNmb = 5;
                    else if (playerData.SeatNmb == 9)
                        playerData.SeatNmb = 6;
                }
            }

            // At 9-max, nothing changes if anyone sits on seat 8; otherwise seat 9 becomes 8 and
            // seat 10 becomes 9.
            if (result.TableSize == 9)
            {
                if (result.PlayersParseData.Any(data => data.SeatNmb == 8))
                    return;

                foreach (var playerData in result.PlayersParseData)
                {
                    if (playerData.SeatNmb <= 2)
                        continue;

                    if (playerData.SeatNmb == 9)
                        playerData.SeatNmb = 8;
                    else if (playerData.SeatNmb == 10)
                        playerData.SeatNmb = 9;
                }

                return;
            }
        }

        /// <summary>
        /// Returns new instance of parser
        /// </summary>
        public IHHParser Clone() => new PacificParser();

        #endregion
    }
}
