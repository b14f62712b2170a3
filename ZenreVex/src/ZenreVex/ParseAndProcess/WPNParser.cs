/*
 * Turns Winning Poker Network hand histories, given as a list of lines, into parsed hand data.
 * CanParse recognises the format by its first and last lines. Parse then reads the header lines in
 * a fixed order: date, game number and variant, blinds, table or tournament, button and seats.
 * After that it reads the blind and ante posts up to the first action, the actions across the
 * streets, and finally the summary lines with rake, shown cards and results. Street changes are
 * driven by line-start handlers registered on the reader, each street's handler registering the
 * next, while the local currentStreet collects the actions. LightParse reads only the date, game
 * number, room, seats and actions.
 */
using ZenreVex.ParseAndProcess.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HandModels;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Omaha;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;
using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    public class WPNParser : IHHParser
    {
        static readonly string[] dateFormats = { "yyyy/MM/dd H:mm:ss", "yyyy/M/d H:m:s" };

        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            // Both an opening "Game started at:" line and a closing "Game ended at" line must be
            // present; Last throws if every line is blank.
            if (!strokes[0].StartsWith("Game started at:"))
                return false;

            return strokes.Last(x => !String.IsNullOrWhiteSpace(x)).StartsWith("Game ended at");
        }

        public HandParseResult Parse(StringBuilder hh, IList<string> strokesArray)
        {
            var res = new HandParseResult(Rooms.WinningPokerNetwork, hh, HhFormats.Wpn);

            var reader = new WPNStrokesReader(strokesArray, res);

            // Skip(17) passes the "Game started at: " prefix; the second format accepts an
            // unpadded month, day, minute and second.
            res.DatePlayed = reader.Current.Skip(17).ReadDateTime(dateFormats);

            reader.Next().Skip(9).ReadGameNumber()
                .On("(Cap)", _ => res.IsCap = true)
                .On("Omaha", _ => res.IsOmaha = true)
                .On("Omaha Five", _ => res.IsOmahaFive = true);
            // Because "Omaha Five" also contains "Omaha", both flags may be set, and the five-card
            // flag wins.
            if (res.IsOmahaFive == true)
            {
                res.IsOmaha = false;
            }
                                    

            reader.Current.ReadSBAmount()
                .ReadBBAmount();

            // A line without ", Table" is treated as a cash game, where the table name is the text
            // before the last '('.
            if (!reader.Current.Skip(1).ContainsNext(", Table"))
            {
                res.TableName = reader.Current.ReadUntil(reader.CurrentStroke.LastIndexOf('(')).TrimEnd();

                if (reader.Current.ContainsNext("-max"))
                    reader.Current.SkipTo(reader.Current.Stroke.LastIndexOf("-max", StringComparison.InvariantCulture)).MoveBack(2).ReadTableSize();

                if (reader.Current.ContainsNext("(Hold'em 36)"))
                {
                    res.IsShortDeck = true;
                    // In short deck the button blind equals the big blind, so the header must
                    // already have supplied the big blind.
                    res.ButtonBlind = res.BBAmount ?? throw new InvalidOperationException("BBShould be known when short deck detected");
                }
            }
            else
            {
                res.IsTourney = true;
                res.TournamentInfo = new TournamentInfoParsed();

                reader.Current
                    .On("Jackpot Poker", _ => res.TournamentInfo.IsSpinNGo = true)
                    .On("Hyper Turbo", _ => res.TournamentInfo.SpeedType = TournamentSpeedTypes.SuperTurbo)
                    .On("-Max", _ => _.MoveBack(6).ReadTableSize());

                if (reader.Current.Next('$'))
                {
                    res.TableName = reader.Current.ReadUntil(", ");
                    reader.Current.MoveBack(res.TableName.Length);
                    reader.Current.Skip(1).ReadBuyin();

                    // A buy-in above 500, or one that appears as "<amount> GTD" in the line, is
                    // taken as a guarantee rather than an entry fee and dropped; for example
                    // "$1000 GTD" reads 1000, which is then cleared.
                    if (res.TournamentInfo.BuyIn > 500 || reader.CurrentStroke.Contains($"{res.TournamentInfo.BuyIn} GTD"))
                        res.TournamentInfo.BuyIn = null;

                    res.TournamentInfo.Currency = Currencies.Dollar;

                    reader.Current.SkipAfter("Table ").ReadTableNumber();
                }
                else
                {
                    reader.Current.ReadTableNameUntil(',').Skip(8).ReadTableNumber();
                }
            }

            reader.Next().Skip(5).ReadButtonSeatNumber();

            // Seat lines are read with amounts, and BindPlayers then lets later lines be matched
            // to these players.
            res.PlayersParseData = reader.NextStartedWith("Seat ").ToList(x => ParsePlayer(x, true));

            reader.BindPlayers(res.PlayersParseData);

            var pockets = new List<Card>();

            var sb = false;
            var bb = false;
            var straddle = false;

            // Runs over the posting lines before the first action. The flags give each role to the
            // first matching player only: antes are collected until the small blind is seen, the
            // big blind is looked for only after the small blind, and a straddle is taken once.
            foreach (var player in reader.PlayersStrokesUntilEnd())
            {
                player.Reader.On("sitting out", _ =>
                {
                    if(res.IsTourney!=true)
                        res.PlayersParseData.RemoveAll(x => x.Nickname == player.Player.Nickname);
                });

                if (!sb)
                {
                    player.Reader.On("ante", _ => _.Skip(2).ReadDouble(x =>
                    {
                        // The largest ante seen is kept.
                        if (res.Ante == null || res.Ante < x)
                            res.Ante = x;
                    }));
                }

                // Short-deck hands have no small blind, so the first "posts" line is taken as the
                // big blind.
                if (res.IsShortDeck == true && !bb)
                {
                    player.Reader.On("posts", _ =>
                    {
                        bb = true;
                        player.Player.PostedBigBlind = true;
                    });
                }
                else
                {
                    if (!sb)
                    {
                        player.Reader.On("small", _ =>
                        {
                            sb = true;
                            player.Player.PostedSmallBlind = true;
                        });
                    }

                    if (!bb && sb)
                    {
                        player.Reader.On("big", _ =>
                        {
                            bb = true;
                            player.Player.PostedBigBlind = true;
                        });
                    }

                    if (!straddle)
                    {
                        player.Reader.On(" straddle ", _ =>
                        {
                            straddle = true;
                            player.Player.PostedStraddle = true;
                            // The straddle is recorded as twice the big blind, or null when the
                            // big blind is unknown.
                            res.FirstStraddle = res.BBAmount != null ? 2 * res.BBAmount : null;
                        });
                    }
                }

                // Once the big blind is known, later posts are matched by size: with SB 1 and BB
                // 2, posting 2 marks an out-of-queue big blind, 1 an out-of-queue small blind, and
                // 3 both. Hero cards are also read only inside this branch.
                if (bb)
                {
                    player.Reader.On("posts", _ =>
                    {
                        var taken = _.Skip(2).ReadDouble();
                        if ((taken).IsAlmostEqual(res.BBAmount.Value))
                        {
                            player.Player.PostedBigBlindOutOfQueue = true;
                        }
                        else if (res.IsShortDeck != true)
                        {
                            if ((taken).IsAlmostEqual(res.SBAmount ?? 0))
                            {
                                player.Player.PostedSmallBlindOutOfQueue = true;
                            }
                            else if ((taken).IsAlmostEqual(res.BBAmount.Value + res.SBAmount.Value))
                            {
                                player.Player.PostedBigBlindOutOfQueue = true;
                                player.Player.PostedSmallBlindOutOfQueue = true;
                            }
                        }
                    })
                    .On("received card: [", _ =>
                    {
                        var pocket = player.Reader.ReadCardTenAsDigit();
                        if (pocket == null)
                            return;

                        pockets.Add(pocket);

                        // Only the player who received cards here is marked hero, which the pocket
                        // lookup below depends on.
                        player.Player.IsHero = true;

                        res.HeroName = player.Player.Nickname;
                    });
                }

                // The first action keyword ends the posting phase, and ReturnOnStart rewinds the
                // line so the action loop reads it again.
                if (player.Skip(1).Reader.Next("folds") || player.Reader.Next("raises") || player.Reader.Next("calls") || player.Reader.Next("checks") || player.Reader.Next("allin") || player.Reader.Next("caps"))
                {
                    // With no big blind amount in the header, an all-in during this phase is taken
                    // as the big blind post and the loop goes on.
                    if (res.BBAmount == null && player.Reader.Next("allin"))
                    {
                        bb = true;
                        player.Player.PostedBigBlind = true;

                        continue;
                    }

                    player.Reader.ReturnOnStart();
                    break;
                }
            }


            // With fewer than two cards the hero's pocket stays unset; the game type chooses
            // Hold'em or Omaha pockets.
            if (pockets.Count >= 2)
                res.PlayersParseData.First(x => x.IsHero).PocketCards = res.IsTexasHoldem ? (IPocketCards)PocketCardsHoldem.FromCards(pockets) : PocketCardsOmaha.FromCards(pockets);

            var currentStreet = new StreetParsedData { Street = Streets.Preflop };
            res.StreetsParseData.Add(currentStreet);
            reader.OnStartsWith("Uncalled bet", OnUncalledBet);
            // Only the flop handler is registered now. It adds the turn handler, which adds the
            // river handler, so a later street is never opened before an earlier one.
            reader.OnStartsWith("*** F", StartFlop);

            var actionReaders = reader.ActionStrokesUntil(_ => _.Next("----"));
            foreach (var actionReader in actionReaders)
            {
                var adata = ParseAction(actionReader, true);
                // Null results, and actions with no type and no all-in or cap, are dropped.
                if (adata != null && (adata.IsAllin == true || adata.Type != null || adata.IsCapped == true))
                {
                    currentStreet.AddAction(adata);
                }
            }

            // The line after the "----" separator carries the rake.
            reader.Next().Skip(5).SkipAfter(' ').ReadRakeAfter(' ');

            var hasWinners = false;

            foreach (var player in reader.PlayersStrokesUntilEnd())
            {
                // Shown cards have spaces removed and "10" turned into "T" before parsing.
                player.Reader.On('[', _ => player.Player.PocketCards = _.ReadUntil(']').Remove(" ").Replace("10", "T").TryParsePocketCards());
                player.ReadPotWonAtSdAfter("Collects:");

                if (player.Reader.ContainsNext("Loses:"))
                {
                    // A Loses amount is stored as negative, and so is a Wins amount preceded by "
                    // -".
                    player.Player.AmountWon = -player.Reader.SkipAfter("Loses:").ReadDouble();
                    hasWinners = true;
                }
                else if (player.Reader.ContainsNext("Wins:"))
                {
                    player.Reader.SkipAfter("Wins:");

                    if (player.Reader.Next(" -"))
                        player.Player.AmountWon = -player.Reader.ReadDouble();
                    else
                        player.Player.AmountWon = player.Reader.ReadDouble();

                    hasWinners = true;
                }
            }

            // A summary with no Loses or Wins line at all makes the hand count as incomplete.
            if (!hasWinners)
                throw new InvalidOperationException("Hand History is incomplete");

            res.CheckPlanetConverter();
            // The currency is set to yuan for rooms that report a PokerMaster alternative.
            if (RoomAttributeExtensions.HasPokerMasterAlternative(res.Room))
            {
                res.Currency = Currencies.Yuan;
            }

            return res;

            //Local
            void OnUncalledBet(StrokesReader h) => h.Current.Skip(13).ReadDouble(x =>
            {
                var returnedTo = h.Current.Skip(14).ReadPlayer(reader.PlayersSorted);
                if (returnedTo != null)
                    returnedTo.ReturnedBet = x;
            });

            void StartFlop(StrokesReader h)
            {
                currentStreet = res.AddNextStreet(h.Current.Skip(15).ReadUntil(']').Remove(" ").Replace("10", "T"));

                reader.OnStartsWith("*** T", StartTurn);
            }

            void StartTurn(StrokesReader h)
            {
                // Turn and river lines are read from the bracket after the header, keeping only
                // the cards inside it.
                currentStreet = res.AddNextStreet(h.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" ").Replace("10", "T"));

                reader.OnStartsWith("*** R", StartRiver);
            }

            void StartRiver(StrokesReader h)
            {
                currentStreet = res.AddNextStreet(h.Current.Skip(16).SkipAfter('[').ReadUntil(']').Remove(" ").Replace("10", "T"));
            }
        }

        public HandLightParseResult LightParse(StringBuilder hh, IList<string> strks)
        {
            var res = new HandLightParseResult(Rooms.WinningPokerNetwork, hh, HhFormats.Wpn);

            var reader = new WPNStrokesReader(strks);

            // Uses the same header offset as Parse, but the game variant, blinds and table details
            // are not read.
            res.DatePlayed = reader.First.Skip(17).ReadDateTime(dateFormats);

            // Value throws when no number is found, so a line without a game number fails here.
            res.GameNumber = reader.Next().Skip(9).ReadLong().Value;

            string tableName = null;

            reader.Current.SkipAfter('/').SkipAfter(' ')
                .ReadUntil('(', out tableName);


            // A table name that maps to a converted room overrides the room while keeping the WPN
            // format.
            if (tableName != null)
            {
                var room = PlanetConverterHelper.ReadRoomConvertedFrom(tableName);

                if (room != null)
                {
                    res.Room = room.Value;
                    res.HhFormat = HhFormats.Wpn;
                }
            }


            var players = reader.MoveNext().NextStartedWith("Seat ").ToList(x => ParsePlayer(x));
            reader.BindPlayers(players);

            string sbPlayer = null;

            // Only the name of the first small blind poster is needed; it is passed with the
            // actions to GetPlayerLightParseData.
            foreach (var player in reader.PlayersStrokesUntilEnd())
            {
                if (player.Reader.ContainsNext("small"))
                {
                    sbPlayer = player.Player.Nickname;

                    break;
                }
            }
            
            // Moves past the block of dealt-card lines, first to the first such line and then to
            // the first line after the block.
            reader.SkipUntil((string x) => x.Contains("received a card") || x.Contains("received card"), int.MaxValue)
                .SkipUntil((string x) => !x.Contains("received a card") && !x.Contains("received card"), int.MaxValue);

            // A preflop header right after the deal is skipped so that it is not read as an
            // action.
            if (reader.Current.Stroke.StartsWith("*** PREF"))
                reader.Skip(1);

            res.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(reader.ActionStrokesUntil(x => x.Next("***") || x.Next("---")).Select(ParseAction).NotNull().ToList(), sbPlayer);

            return res;
        }

        /// <summary>
        /// These one-argument overloads let LightParse pass the methods as single-argument
        /// delegates. A one-argument call binds to them rather than to the optional-parameter
        /// versions, so no amounts are read.
        /// </summary>
        private ActionParsedData ParseAction(ActionStrokeReader x)
        {
            return ParseAction(x, false);
        }

        private PlayerParsedData ParsePlayer(StringReader x)
        {
            return ParsePlayer(x, false);
        }

        private PlayerParsedData ParsePlayer(StringReader x, bool readAmounts = true)
        {
            return new PlayerSeatReader().ReadPlayerOnSeat(x, readAmounts, false);
        }

        private ActionParsedData ParseAction(ActionStrokeReader x, bool readAmounts = true)
        {
            // Skip(1) is applied before the keyword test, as in the posting loop of Parse.
            if (x.Reader.Skip(1).Next("allin"))
            {
                x.Action.IsAllin = true;
            }
            else if (x.Reader.Next("caps"))
            {
                x.Action.IsAllin = false;
                x.Action.IsCapped = true;
            }
            else
            {
                x.Action.IsAllin = false;

                x.ReadActionType();

                // Returning null for an unrecognised action lets callers drop it.
                if (x.Action.Type == null)
                    return null;
            }

            if (readAmounts)
            {
                // Amounts are read after '(' for all-ins, for any action where IsCapped has a
                // value, and for any action other than fold or check.
                if (x.Action.IsAllin == true || x.Action.IsCapped != null || !x.Action.Type.Value.IsFoldOrCheck())
                    x.Action.Amount = x.Reader.SkipAfter('(').ReadDouble();
            }

            // Any parsed action marks the player as not sitting out.
            x.Player.IsSittingOut = false;

            return x.Action;
        }

     
        public IHHParser Clone()
        {
            // The parser holds no instance state, so a new instance serves as the clone.
            return new WPNParser();
        }
    }


}
