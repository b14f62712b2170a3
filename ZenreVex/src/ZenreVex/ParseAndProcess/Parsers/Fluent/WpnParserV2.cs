/*
 * Parses Winning Poker Network hand histories from their lines, either into a full HandParseResult
 * or into a lighter HandLightParseResult. Parse moves one StrokesReader forward in a fixed order:
 * header, table line, seats, blind and ante posts, the hero's cards, street actions, showdown and
 * summary. Board, run-it-twice and uncalled-bet lines are handled by callbacks that the action
 * loop fires. Players read from the seat lines are bound to the reader, so later lines are matched
 * to them by nickname. LightParse reuses the seat and action helpers but reads no stacks or
 * amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Common;
using ZenreVex.Common;
using dalbeRel;
using ZenreVex.Omaha;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;

namespace ZenreVex.ParseAndProcess.Parsers.Fluent
{
	/// <summary>
	/// Has no fields, so each call works only on the reader and result objects it creates itself.
	/// </summary>
	public class WpnParserV2 : IHHParser
	{
		/// <summary>
		/// Only the first line is checked, and hh is not read; strokes must hold at least one line.
		/// </summary>
		public bool CanParse(StringBuilder hh, IList<string> strokes) => strokes[0].StartsWith("Hand #") || strokes[0].StartsWith("Game Hand #");

		public HandParseResult Parse(StringBuilder hh, IList<string> ss)
		{
			var handParseResult = new HandParseResult(Rooms.WinningPokerNetwork, hh, HhFormats.WpnV2);
			var reader = new StrokesReader(ss, handParseResult);
			// A header starting with 'G' ('Game Hand #') marks a tournament. IsTourney is read
			// with .Value from here on, so it is set before anything else.
			handParseResult.IsTourney = reader.Current.Next("G");
			// Skips past the first '#' in the header and reads the hand number that follows it.
			handParseResult.GameNumber = reader.Current.Skip(5).SkipAfter('#').ReadLongFromCurrent(true).Value;
			if (handParseResult.IsTourney.Value)
			{
				// Tournament headers have an extra dash-separated section, and the tournament id
				// comes a fixed 12 characters into it.
				reader.Current.SkipAfter('-').Skip(1);
				handParseResult.TournamentInfo = new TournamentInfoParsed
				{
					TournamentId = reader.Current.Skip(12).ReadLongFromCurrent(true).Value
				};
			}

			reader.Current.SkipAfter('-').Skip(1);
			var isBigBlindStraddle = false;
			// The game-type section is checked for Omaha and five-card Omaha. Pot Limit and Limit
			// are then looked for after the opening parenthesis.
			handParseResult.IsOmaha = reader.Current.Next("Omaha");
			handParseResult.IsOmahaFive = reader.Current.Next("5Card Omaha");
			handParseResult.IsPotLimit = reader.Current.SkipAfter('(').Next("Pot Limit");
			handParseResult.IsLimit = reader.Current.Next("Limit");

			reader.Current.SkipAfter('-').Skip(1);

			// Cash games give the currency followed by the small and big blind amounts, one
			// character apart. Tournaments give only the blinds, inside parentheses.
			if (!handParseResult.IsTourney.Value)
			{
				handParseResult.Currency = reader.Current.ReadCurrencyFromStart();
				reader.Current.ReadSBAmount().Skip(1).ReadBBAmount();
			}
			else
			{
				reader.Current.SkipAfter('(').ReadSBAmount().Skip(1).ReadBBAmount();
			}

			// The date after ' - ' is read first. A bracketed second timestamp replaces it, but
			// only when that timestamp parses.
			reader.Current.SkipAfter("- ").ReadDatePlayed("yyyy/MM/dd H:mm:ss");
			if (reader.Current.SkipAfter('[').HasCurrent)
			{
				DateTime? dateTime = reader.Current
				                           .SkipSpaces()
				                           .ReadDateTime("yyyy/MM/dd H:mm:ss");
				if (dateTime.HasValue)
				{
					handParseResult.DatePlayed = dateTime;
				}
			}

			reader.Next();
			// Blitz table lines set IsZoom and give every such hand the fixed table name 'Blitz'.
			if (reader.Current.Next("Blitz"))
			{
				handParseResult.IsZoom = true;
				handParseResult.TableName = "Blitz";
			}
			else if (handParseResult.IsTourney.Value)
			{
				// The table number is quoted in the line. The name is built from it, so tournament
				// id 123 and table 4 give '123 Table 4'.
				string tableNmb  = reader.Current.SkipAfter('\'').ReadUntil('\'');
				handParseResult.TableNumber = tableNmb.ToInt();
				handParseResult.TableName = $"{handParseResult.TournamentInfo.TournamentId} Table {handParseResult.TableNumber}";
			}
			else
			{
				// The cursor goes past the next '-' and then back to a space, and everything
				// before that point is the table name. A '(Cap)' in the name sets IsCap.
				reader.Current.SkipAfter("-").MoveBackUntil(' ');
				handParseResult.TableName = reader.CurrentStroke.Substring(0, reader.Current.Index).Trim();
				handParseResult.IsCap = handParseResult.TableName.Contains("(Cap)");
			}

			// The seat count is the number just before the next '-', and the button seat follows
			// the next '#'. A tournament table of size 3 sets IsSpinNGo.
			handParseResult.TableSize = reader.Current.SkipAfter("-").MoveBackUntil(' ').ReadIntFromCurrent(true);
			handParseResult.ButtonSeatNmb = reader.Current.Skip(1).SkipAfter('#').ReadIntFromCurrent(true).Value;
			if (handParseResult.TableSize == 3)
			{
				if (handParseResult.IsTourney.Value)
				{
					handParseResult.TournamentInfo.IsSpinNGo = true;
				}
			}

			// Seat lines begin at the first line matching 'Seat N:' with a single digit. Lines
			// containing 'will be allowed' are left out of the player list.
			handParseResult.PlayersParseData = reader
			                                   .SkipUntilNext(x => Regex.IsMatch(x, @"^Seat [0-9]:"))
			                                   .NextStartedWith("Seat ")
			                                   .Where(x => !x.Stroke.Contains("will be allowed")) // Checking is not waiting big blind
			                                   .Select(x => ReadPlayerOnSeat(x))
			                                   .ToList();

			// Must run before any player-prefixed line is read, because the player readers below
			// resolve nicknames against this list.
			reader.BindPlayers(handParseResult.PlayersParseData);

			// Add-on lines are scanned from index 2. The reader then returns to where the seat
			// reading stopped, so blind parsing starts right after the seats.
			int startReadingBlindsReadIndex = reader.Index;
			reader.MoveTo(2);
			while (reader.Current.ContainsNext("takes the add-on and"))
			{
				PlayerParsedData player = reader.ReadPlayer();
				player.TournamentInfo.DidRebuy = true;
				player.TournamentInfo.RebuyAmount = reader.Current.SkipAfter("chips for ").ReadDouble();
				// An add-on paid above the buy-in with rake plus 0.01 counts as a double rebuy.
				// For example, a buy-in of 10 with 20 paid sets DidDoubleRebuy.
				if (player.TournamentInfo.RebuyAmount > handParseResult.TournamentInfo.BuyInWithRake + 0.01)
				{
					player.TournamentInfo.DidDoubleRebuy = true;
				}

				reader.ReadStroke();
			}

			reader.MoveTo(startReadingBlindsReadIndex);

			// If any nickname contains 'folded', the summary keeps lines that contain 'folded'
			// instead of skipping them.
			bool wasWaitingForSmallBlind = handParseResult.PlayersParseData.Any(x => x.Nickname.Contains("folded"));
			bool postedSmallBlind = false;
			bool postedBigBlind = false;
			bool postedStraddle = false;
			// Each line before the first '*** ' marker is tied to a bound player. The three flags
			// make only the first small blind, big blind and straddle count as the regular posts.
			foreach (var playerReader in reader.PlayersStrokesUntil(x => x.Stroke.StartsWith("*** ")))
			{
				playerReader.Skip(1);
				// A line whose verb starts with 'p' has six characters skipped, so the type of the
				// post is at the cursor.
				if (playerReader.Reader.Current == 'p')
				{
					playerReader.Reader.Skip(6);
				}
				else if (playerReader.Reader.Next("waits for "))
				{
					// A player who waits for a blind is taken out of PlayersParseData, and the
					// line is not read further.
					handParseResult.PlayersParseData.RemoveAll(pp => pp.Nickname == playerReader.Player.Nickname);

					continue;
				}

				if (playerReader.Reader.Next("ante"))
				{
					// Skips five characters before the amount and keeps the largest ante seen.
					// Posts of 0.5 and then 1 leave Ante at 1.
					double ante = playerReader.Reader.Skip(5).ReadDouble();
					if (!handParseResult.Ante.HasValue || handParseResult.Ante < ante)
					{
						handParseResult.Ante = ante;
					}
				}
				else if (!postedSmallBlind && playerReader.Reader.Next("the small"))
				{
					postedSmallBlind = true;
					playerReader.Player.PostedSmallBlind = true;
				}
				else if (!postedBigBlind && (playerReader.Reader.Next("the big") || isBigBlindStraddle && playerReader.Reader.Next("the button blind")))
				{
					postedBigBlind = true;
					playerReader.Player.PostedBigBlind = true;
					// Posting the big blind clears IsSittingOut, even when the seat line had
					// marked the player as sitting out.
					playerReader.Player.IsSittingOut = false;
				}
				else if (!postedStraddle && playerReader.Reader.Next("the straddle"))
				{
					postedStraddle = true;
					playerReader.Player.PostedStraddle = true;
				}
				else if (postedBigBlind)
				{
					// Second players posting any blinds
					if (!handParseResult.IsTourney.Value)
					{
						// In cash games, 'small b' is an extra small blind and 'small &' is a
						// combined small and big post. A bare amount is matched to BB or SB within
						// 1e-06, so with blinds 0.5/1 a post of 1 sets PostedBigBlindOutOfQueue.
						if (playerReader.Reader.Next("the small b"))
						{
							playerReader.Player.PostedSmallBlindOutOfQueue = true;
						}
						else if (playerReader.Reader.Next("the small &"))
						{
							playerReader.Player.PostedBigBlindOutOfQueue = true;
							playerReader.Player.PostedSmallBlindOutOfQueue = true;
						}
						else if (isBigBlindStraddle && playerReader.Reader.Next("blind"))
						{
							playerReader.Player.PostedBigBlindOutOfQueue = true;
						}
						else
						{
							double amount = playerReader.Reader.ReadDouble();
							if (amount.IsAlmostEqual(handParseResult.BBAmount.Value, 1e-06))
							{
								playerReader.Player.PostedBigBlindOutOfQueue = true;
							}
							else if (amount.IsAlmostEqual(handParseResult.SBAmount.Value, 1e-06))
							{
								playerReader.Player.PostedSmallBlindOutOfQueue = true;
							}
						}
					}
				}

				// Runs for every line, whatever branch was taken above. Once the blinds are in, a
				// straddle post also stores its amount in FirstStraddle.
				if (postedBigBlind && (postedSmallBlind || isBigBlindStraddle) && playerReader.Reader.Next("the straddle"))
				{
					playerReader.Player.PostedStraddle = true;
					handParseResult.FirstStraddle = playerReader.Reader.SkipAfter("the straddle ").ReadDouble();
				}
			}

			// Stored so the re-buy scan at the end starts after this point.
			int indexAfterPreflopStarted = reader.Index;
			reader.MoveNext();
			// A 'Main pot ' line may come before the hole cards and is skipped.
			if (reader.CurrentStroke.StartsWith("Main pot "))
			{
				reader.MoveNext();
			}

			PlayerParsedData player2;
			if (reader.CurrentStroke.StartsWith("Dealt to"))
			{
				// Skips the 9 characters of 'Dealt to ' and finds the hero among the bound
				// players. Two Hold'em cards, or the bracketed Omaha card string, are then read
				// depending on the game family.
				player2 = reader.Current.Skip(9).ReadPlayer(reader.PlayersSorted);
				if (player2 != null)
				{
					player2.PocketCards = !handParseResult.PokerGame.IsOmahaFamily()
						                      ? new PocketCardsHoldem(reader.Current.SkipAfter('[').ReadCard(), reader.Current.Skip(1).ReadCard())
						                      : (IPocketCards)PocketCardsOmaha.FromCardsString(reader.Current.SkipAfter('[').ReadUntil(']').RemoveSpaces());
					player2.IsHero = true;
					handParseResult.HeroName = player2.Nickname;
				}
			}

			// Preflop is added first. The board callbacks append each later street, and actions
			// always go to whichever street is current at the time.
			StreetParsedData currentStreetData = new StreetParsedData
			{
				Street = Streets.Preflop
			};
			handParseResult.StreetsParseData.Add(currentStreetData);
			Func<Streets, int> toIndex = x => (int)x * 2;

			// Each OnStartsWith callback fires when the action loop reaches a matching line.
			// Because they are nested, the second river is only watched for after the first, and
			// the turn only after the flop.
			reader.OnStartsWith("*** RIVER 1 *", x =>
			{
				handParseResult.ContainsRunItTwice = true;
				// The first board is both bracketed groups of the river line joined together with
				// spaces removed.
				handParseResult.RunItTwiceFirstBoard = ReadFullBoardFromStroke(x.Current);
				reader.OnStartsWith("*** RIVER 2 *", z =>
				{
					handParseResult.RunItTwiceSecondBoard = ReadFullBoardFromStroke(z.Current);
					foreach (var street in GetStreets())
					{
						var stroke = toIndex(street);
						// Both boards are flattened to two characters per card, so the street's
						// value times 2 is the first character of the card dealt after it: with
						// Preflop = 2, Flop = 3 and Turn = 4, that is offsets 4, 6 and 8. The first
						// street whose next card differs is where the run-it-twice split began.
						if (handParseResult.RunItTwiceFirstBoard[stroke] != handParseResult.RunItTwiceSecondBoard[stroke]
						    || handParseResult.RunItTwiceFirstBoard[stroke + 1] != handParseResult.RunItTwiceSecondBoard[stroke + 1])
						{
							handParseResult.RunItTwiceStreet = street;
							handParseResult.FillRunItTwiceStreets(handParseResult.RunItTwiceStreet);
							break;
						}
					}
				});
			});

			reader.OnStartsWith("*** FLOP *", x =>
			{
				// The bracketed flop cards, with spaces removed, become the new street's board.
				// The turn and river callbacks read their bracket group after skipping the street
				// marker.
				currentStreetData = handParseResult.AddNextStreet(x.Current.Skip(14).ReadUntil(']').Remove(" "));
				reader.OnStartsWith("*** TURN *", z =>
				{
					currentStreetData = handParseResult.AddNextStreet(z.Current.Skip(14).SkipAfter('[').ReadUntil(']').Remove(" "));
					reader.OnStartsWith("*** RIVER *", a => currentStreetData = handParseResult.AddNextStreet(a.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" ")));
				});
			});

			bool ranOut = false;
			// After an uncalled bet, ranOut is set and action parsing stops, so later lines are
			// only searched for shown cards. The amount becomes ReturnedBet of the player named
			// later on the line.
			reader.OnStartsWith("Uncalled bet", x =>
			{
				x.Current.Skip(14).ReadDouble(y => { x.Current.Skip(14).ReadPlayer(reader.PlayersSorted).ReturnedBet = y; });
				ranOut = true;
			});

			foreach (var actionReader in reader.ActionStrokesUntil(x => x.Next("*** SHOW DOWN *") || x.Next("*** SUM")))
			{
				// Saved because a failed action parse moves the cursor. The shown-cards search
				// restarts one character past this start.
				int index = actionReader.Reader.Index;
				ActionParsedData actionParsedData = null;
				if (!ranOut)
				{
					actionParsedData = ReadActionData(actionReader);
					if (actionParsedData != null)
					{
						currentStreetData.AddAction(actionParsedData);
						continue;
					}
				}

				if (ranOut || actionParsedData == null)
				{
					actionReader.Reader.Index = index + 1;
					if (TryParseShowedCards(actionReader.Reader, "shows", ReadRestBoard(handParseResult), out IPocketCards pocketCards))
					{
						actionReader.Player.PocketCards = pocketCards;
						ranOut = true;
					}
				}
			}

			// Showdown lines may give a tournament finish, prize or bounty, or an all-in cash-out.
			// Every line is also checked for shown cards.
			if (reader.Current.Stroke.StartsWith("*** SHOW DOWN *"))
			{
				foreach (var playerStrokeReader in (reader.MoveNext().PlayersStrokesUntil(x => x.Next("*** SUM"))))
				{
					playerStrokeReader.Skip(1);
					if (handParseResult.IsTourney.Value)
					{
						// A fixed 27 characters are skipped before the finishing place. A prize is
						// read only if text remains after the next 'd'.
						if (playerStrokeReader.Reader.Next("fin"))
						{
							playerStrokeReader.Reader.Skip(27);
							playerStrokeReader.ReadTournamentPlace();
							playerStrokeReader.Reader.Skip(3).SkipAfter('d');
							if (playerStrokeReader.Reader.HasCurrent)
							{
								playerStrokeReader.ReadPrize();
							}
						}
						else if (playerStrokeReader.Reader.Next("wins the tournament"))
						{
							playerStrokeReader.Player.TournamentInfo.Place = 1;
							playerStrokeReader.Player.TournamentInfo.LeftTournament = true;
							playerStrokeReader.Reader.SkipAfter("ives");
							if (playerStrokeReader.Reader.HasCurrent)
							{
								playerStrokeReader.ReadPrize();
							}
						}
						else if (playerStrokeReader.Reader.Next("wins the"))
						{
							if (playerStrokeReader.Reader.ContainsNext("bounty for eliminating"))
							{
								playerStrokeReader.Skip(9).ReadBounty();
							}
						}
						else if (playerStrokeReader.Reader.Next("wins ") && playerStrokeReader.Reader.ContainsNext("for eliminating"))
						{
							playerStrokeReader.Skip(4).ReadBounty();
						}
					}
					else if (playerStrokeReader.Reader.Next("cashed out"))
					{
						// The cash-out amount and the fee are each reached by skipping the length
						// of their label text.
						playerStrokeReader.Player.AllinCashOut = new AllinCashOut(playerStrokeReader.Reader.Skip("cashed out the hand for".Length).ReadDouble(), playerStrokeReader.Reader.Skip("| Cash Out Fee".Length).ReadDouble());
					}

					if (TryParseShowedCards(playerStrokeReader.Reader, "shows", ReadRestBoard(handParseResult), out IPocketCards pocketCardsHp))
					{
						playerStrokeReader.Player.PocketCards = pocketCardsHp;
						ranOut = true;
					}
				}
			}

			if (reader.Current.Stroke.StartsWith("*** SUM"))
			{
				// The rake comes from the line after the summary marker. Each 'Seat ' line then
				// adds its winnings and may reveal mucked cards.
				reader.Next().ReadRakeAfter("Rake ");
				reader.SkipUntil(x => x.StartsWith("Seat "));
				foreach (var stringReader in reader.NextStrokesUntilEnd())
				{
					// Lines with 'folded' are skipped unless a seated nickname itself contained
					// 'folded'.
					if (!wasWaitingForSmallBlind && (stringReader.Stroke.Contains("folded")))
					{
						continue;
					}

					stringReader.Skip(5).SkipAfter(':').Skip(1);
					player2 = stringReader.ReadPlayer(reader.PlayersSorted);
					int readIndex;

					if (player2 == null)
					{
						continue;
					}

					// Read collected from pot
					stringReader.Skip(1);
					// The index just after the nickname. Each search below restarts from it, so
					// 'collected', 'mucked' and 'and won' are found independently of each other.
					readIndex = stringReader.Index;
					if (stringReader.SkipAfter("ected ").HasCurrent)
					{
						// Amounts add up, so 'collected 10' and 'and won 4' on one line give
						// PotWonAtSd 14.
						player2.PotWonAtSd += stringReader.ReadDouble();
					}

					// Read from main pot if mucked
					else if (player2.PocketCards == null)
					{
						stringReader.Index = readIndex;
						if (stringReader.SkipAfter(" mucked [").HasCurrent)
						{
							// Mucked cards are only used when no cards were already set from the
							// dealt or shown lines.
							player2.PocketCards = player2.PocketCards
							                     ?? (!handParseResult.PokerGame.IsOmahaFamily()
								                         ? (IPocketCards)PocketCardsHoldem.FromCards(stringReader.ReadCard(), stringReader.Skip(1).ReadCard())
								                         : PocketCardsOmaha.FromCardsString(stringReader.ReadUntil(']').RemoveSpaces()));
						}
					}

					// Read from other pots
					stringReader.Index = readIndex;
					if (stringReader.SkipAfter("and won ").HasCurrent)
					{
						player2.PotWonAtSd += stringReader.ReadDouble();
					}
				}
			}

			if (handParseResult.IsTourney.HasValue && handParseResult.IsTourney.Value)
			{
				// Searches every raw line after the preflop start, whatever the reader's position.
				// The double-rebuy test here is the same one used for add-ons.
				for (int i = indexAfterPreflopStarted + 1; i < ss.Count; i++)
				{
					string stroke = ss[i];
					if (stroke.Contains("re-buys and receives "))
					{
						var r = new StringReader(stroke);
						PlayerParsedData pp = r.ReadPlayer(reader);
						if (pp != null)
						{
							pp.TournamentInfo.DidRebuy = true;
							pp.TournamentInfo.RebuyAmount = r.Skip("re-buys and receives ".Length).SkipAfter("for").ReadDouble();
							double? bb = handParseResult.TournamentInfo.BuyInWithRake + 0.01;
							if (pp.TournamentInfo.RebuyAmount > bb)
							{
								pp.TournamentInfo.DidDoubleRebuy = true;
							}
						}
					}
				}
			}

			return handParseResult;
		}

		public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
		{
			var parseResult = new HandLightParseResult(Rooms.WinningPokerNetwork, hh, HhFormats.WpnV2);
			// Built without a result object, and fills in only the hand number, date, seats
			// without stacks, the small blind's name and action types.
			var reader = new StrokesReader(ss);
			parseResult.GameNumber = reader.Current.Skip(5).SkipAfter('#').ReadLong().Value;
			// The date starts two characters past the header's last '-'. A bracketed timestamp
			// replaces it when it parses.
			parseResult.DatePlayed = reader.Current.SkipTo(reader.Current.Stroke.LastIndexOf('-') + 2).ReadDateTime("yyyy/MM/dd H:mm:ss");
			if (reader.Current.SkipAfter('[').HasCurrent)
			{
				DateTime? exactTime = reader.Current
				                            .SkipSpaces()
				                            .ReadDateTime("yyyy/MM/dd H:mm:ss");
				if (exactTime.HasValue)
				{
					parseResult.DatePlayed = exactTime;
				}
			}

			var playersInfo = reader.SkipUntilNext(x => Regex.IsMatch(x, @"^Seat [0-9]:"))
			                        .NextStartedWith("Seat ")
			                        .Where(x => !x.Stroke.Contains("will be allowed"))
			                        .Select(x => ReadPlayerOnSeat(x, false))
			                        .ToList();
			reader.BindPlayers(playersInfo);
			string smallBlind = null;
			// The first pre-'*** ' line with 'small' found after 11 skipped characters names the
			// small blind, and the loop stops there.
			foreach (var stringReader in reader.NextStrokesUntil(x => x.Stroke.StartsWith("*** ")))
			{
				if (stringReader.ContainsNext("small"))
				{
					var sbPlayer = stringReader.ReadPlayer(reader);
					if (sbPlayer != null && stringReader.Skip(11).Next("small"))
					{
						smallBlind = sbPlayer.Nickname;
						break;
					}
				}
			}

			// Reads actions from after the '*** HO' line up to the next '*** ' marker. Lines that
			// fail to parse give null and are dropped before GetPlayerLightParseData.
			parseResult.PlayersParseData = reader.SkipAfter(x => x.StartsWith("*** HO")).ActionStrokesUntil(x => x.Next("*** "))
			                                     .Select(x => ReadActionData(x, false))
			                                     .NotNull().ToList()
			                                     .GetPlayerLightParseData(smallBlind);

			return parseResult;
		}

		#region Helpers

		/// <summary>
		/// Skips 16 characters, then joins the next two bracketed groups and strips the spaces.
		/// </summary>
		private string ReadFullBoardFromStroke(StringReader reader) => (reader.Skip(16).SkipAfter('[').ReadUntil(']') + reader.SkipAfter('[').ReadUntil(']')).Remove(" ");

		/// <summary>
		/// The nickname runs up to just before the line's last '(', so a name containing '(' is
		/// still read whole. The stack is read two characters further on.
		/// </summary>
		public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize = true)
		{
			PlayerParsedData player = new PlayerParsedData();
			player.SeatNmb = reader.Skip(5).ReadInt().Value;
			int index = reader.Stroke.LastIndexOf('(');
			player.Nickname = reader.Skip(2).ReadUntil(index - 1).Trim();
			if (readStacksize)
			{
				player.Stacksize = reader.Skip(2).ReadDouble();
			}

			if (reader.Skip(1).ContainsNext("out") || reader.ContainsNext("is s")) //sit without players big blind
			{
				player.IsSittingOut = true;
			}

			return player;
		}

		private ActionParsedData ReadActionData(ActionStrokeReader actionReader, bool readAmount = true)
		{
			// A ' caps' line counts as a raise of the amount that follows. Any other verb goes
			// through ReadActionTypeByChars, and an unknown verb returns null so callers can try
			// other readings.
			if (actionReader.Reader.Next(" caps"))
			{
				actionReader.Action.Type = ActionTypes.Raise;
				actionReader.Reader.Skip(" caps".Length);
				actionReader.Action.Amount = actionReader.Reader.Skip(1).ReadDouble();
			}
			else
			{
				actionReader.Action.Type = actionReader.Reader.Skip(1).ReadActionTypeByChars();
				if (!actionReader.Action.Type.HasValue)
				{
					return null;
				}

				if (readAmount)
				{
					if (actionReader.Action.Type.Value == ActionTypes.Raise)
					{
						// The raise amount comes after the first 'o', the one in 'to', so 'raises
						// 2 to 4' gives 4.
						actionReader.Action.Amount = actionReader.Reader.SkipAfter('o').Skip(1).ReadDouble();
					}
					else if (!actionReader.Action.Type.Value.IsFoldOrCheck())
					{
						actionReader.Action.Amount = actionReader.Reader.Skip(1).ReadDouble();
					}
				}
			}

			// Any parsed action clears IsSittingOut, and the all-in flag comes from the rest of
			// the line.
			actionReader.Action.IsAllin = actionReader.Reader.ContainsNext(" and is all-in");
			actionReader.Player.IsSittingOut = false; // IF HE DOES SOMETHING THEN HE CERTAINLY ISN'T SITTING OUT
			return actionReader.Action;
		}

		/// <summary>
		/// Gives only the streets before the river: the run-it-twice comparison looks at the card
		/// dealt after each of them.
		/// </summary>
		private IEnumerable<Streets> GetStreets()
		{
			yield return Streets.Preflop;
			yield return Streets.Flop;
			yield return Streets.Turn;
		}

		/// <summary>
		/// Gives the number of hole cards in a shown hand: 4 if IsOmaha, otherwise 5 if
		/// IsOmahaFive, otherwise 2. A null flag counts as false.
		/// </summary>
		private int ReadRestBoard(HandParseResult handParseResult)
		{
			if (handParseResult.IsOmaha.GetValueOrDefault())
			{
				return 4;
			}

			if (handParseResult.IsOmahaFive.GetValueOrDefault())
			{
				return 5;
			}

			return 2;
		}

		/// <summary>
		/// Reads exactly countCardsToRead cards after '&lt;shows&gt; [', skipping one separator
		/// after each. A missing marker or an unreadable card returns false with cards null; a
		/// count other than 2, 4 or 5 throws.
		/// </summary>
		private bool TryParseShowedCards(StringReader stringReader, string shows, int countCardsToRead, out IPocketCards cards)
		{
			cards = null;
			if (!stringReader.SkipAfter(shows + " [").HasCurrent)
			{
				return false;
			}

			List<Card> readCards = new List<Card>();
			for (int i = 0; i < countCardsToRead; i++)
			{
				var card = stringReader.ReadCard();
				if ((object)card == null)
				{
					return false;
				}

				readCards.Add(card);
				stringReader.Skip(1);
			}

			switch (countCardsToRead)
			{
				case 2:
					cards = new PocketCardsHoldem(readCards[0], readCards[1]);
					break;
				case 4:
					cards = PocketCardsOmaha.FromCards(readCards[0], readCards[1], readCards[2], readCards[3]);
					break;
				case 5:
					cards = PocketCardsOmaha.FromCards(readCards[0], readCards[1], readCards[2], readCards[3], readCards[4]);
					break;
				default:
					throw new InvalidOperationException($"Unexpected pocket cards count: {countCardsToRead}");
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Returns a new parser that shares no state with this one.
		/// </summary>
		public IHHParser Clone() => new WpnParserV2();
	}
}
