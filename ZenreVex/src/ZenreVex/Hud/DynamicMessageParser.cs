/*
 * Parses one delimited live message string into StartHand, Action or Deal data. First-level fields
 * are split by a control character; the first field names the type and the second the game number.
 * StartHand records the table handle per game in a static map, and later Action and Deal messages
 * take their TableHwnd from it, so a game's StartHand must be parsed first. Caption sources send
 * amounts as integers in hundredths, a hex window handle and an extra hero-name field, which moves
 * the players field from index 7 to 8.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public class DynamicMessageParser
	{
		// the separator between the first-level tokens in the message
		private const char FirstLevelSeparator = '\x001f';
		// the separator between the second-level tokens in the message
		private const char SecondLevelSeparator = '\x001e';
		// the separator between the third-level tokens in the message
		private const char ThirdLevelSeparator = '\x001d';

		/// <summary>
		/// Game number to table handle, filled by StartHand; Add throws on a repeated game number.
		/// </summary>
		private static Dictionary<long, IntPtr> tableHwndByGame = new Dictionary<long, IntPtr>();

		/// <exception cref="ArgumentException">Invalid message type in message string or action type</exception>
		/// <exception cref="FormatException">One of tokens is empty or has incorrect format</exception>
		/// <exception cref="InvalidDataException">Нельзя получить данные из цепочки токенов</exception>
		public static IDynamicMessageData Parse(string msg, SideSoftware sideSoftware)
		{
			var tokens = msg.Split(FirstLevelSeparator).ToList();
			var msgType = GetMessageType(tokens[0]);

			if (msgType == DynamicMessageTypes.StartHand)
			{
				// For caption sources an amount field of 150 becomes 1.5 and the handle field is
				// read as hex; other sources send decimal amounts parsed with the invariant
				// culture.
				var startHand = new StartHandMessageData
				{
					Type = DynamicMessageTypes.StartHand,
					GameNumber = Convert.ToInt64(tokens[1]),
					TableHwnd = sideSoftware.IsCaption() ? new IntPtr(long.Parse(tokens[2], NumberStyles.HexNumber)) : new IntPtr(long.Parse(tokens[2])),
					SBAmount = sideSoftware.IsCaption() ? tokens[3].ToInt() / 100.0 : Convert.ToDouble(tokens[3], CultureInfo.InvariantCulture),
					BBAmount = sideSoftware.IsCaption() ? tokens[4].ToInt() / 100.0 : Convert.ToDouble(tokens[4], CultureInfo.InvariantCulture),
					Ante = sideSoftware.IsCaption() ? tokens[5].ToInt() / 100.0 : Convert.ToDouble(tokens[5], CultureInfo.InvariantCulture),
					TableSize = Convert.ToInt32(tokens[6]),
					OriginalMessage = msg,
				};

				if (sideSoftware.IsCaption())
					startHand.Heroname = tokens[7];

				// Player entries are split by the second-level separator and empty entries are
				// dropped; ParsePlayer returns null for seats that yield no player.
				foreach (string playerToken in tokens[sideSoftware.IsCaption() ? 8 : 7].Split(SecondLevelSeparator).Where(h => !string.IsNullOrEmpty(h)))
				{
					var player = ParsePlayer(playerToken, sideSoftware);

					// skip empty seat
					if (player != null)
						startHand.Players.Add(player);
				}

				// Caption stacks are raised by the ante, e.g. a stack of 100 with a 0.5 ante
				// becomes 100.5.
				if (sideSoftware.IsCaption() && startHand.Ante > 0)
					startHand.Players.ForEach(p => p.InitialStacksize += startHand.Ante);

				tableHwndByGame.Add(startHand.GameNumber, startHand.TableHwnd);
				return startHand;
			}
			else if (msgType == DynamicMessageTypes.Action)
			{
				var playerAction = new ActionMessageData
				{
					Type = DynamicMessageTypes.Action,
					GameNumber = Convert.ToInt64(tokens[1]),
					Nickname = tokens[2].Trim(),
					ActionType = getActionType(tokens[3]),
					OriginalMessage = msg
				};

				if(string.IsNullOrWhiteSpace(playerAction.Nickname))
					throw new InvalidDataException($"Can't read nickname from dynamic action message = '{msg}'");

				// The handle comes only from a StartHand parsed earlier for the same game.
				playerAction.TableHwnd = tableHwndByGame.GetValue(playerAction.GameNumber);

				// Fold and Check carry no amount; for any other action an empty amount field gives
				// 0.
				if (playerAction.ActionType != ActionTypes.Fold &&
					playerAction.ActionType != ActionTypes.Check)
				{
					playerAction.BetAmount = string.IsNullOrWhiteSpace(tokens[4]) ? 0 :
						sideSoftware.IsCaption() ? tokens[4].ToInt()/100.0 : Convert.ToDouble(tokens[4], CultureInfo.InvariantCulture);
				}

				return playerAction;
			}
			else if (msgType == DynamicMessageTypes.Deal)
			{
				// The street field is offset by 2 into Streets, so a field value of 1 gives enum
				// value 3.
				var deal = new DealMessageData
				{
					Type = DynamicMessageTypes.Deal,
					GameNumber = Convert.ToInt64(tokens[1]),
					Street = (Streets)(Convert.ToInt32(tokens[2]) + 2),
					OriginalMessage = msg
				};

				deal.TableHwnd = tableHwndByGame.GetValue(deal.GameNumber);

				string originalCards = null;
				// Every field from the fourth on is trimmed and joined into one card string; with
				// no such fields the string stays null.
				for (int j = 3; j < tokens.Count; j++)
					originalCards += tokens[j].Trim();

				// For these two caption sources the card fields are ignored and a fixed card
				// string is set per street.
				if (sideSoftware == SideSoftware.PacificCaption || sideSoftware == SideSoftware.FullTiltCaption)
				{
					originalCards = deal.Street == Streets.Flop ? "AsAdAh" : deal.Street == Streets.Turn ? "Ac" : "2c";
				}

				// These sources write ten as "10"; turning it into "T" keeps each card two
				// characters long before the length check.
				if (sideSoftware == SideSoftware.WPNTools || sideSoftware == SideSoftware.IPokerTools)
				{
					if (originalCards != null)
						originalCards = originalCards.Replace("10", "T");
				}

				if (originalCards != null)
				{
					// т.к. мы собираем карты по 2 из нескольких сообщений, то проверяем, что сообщение содержит нужное кол-во карт
					if (originalCards.Length == 2 || deal.Street == Streets.Flop)
					{
						// Null characters are stripped before parsing; if TryParseCards fails, the
						// deal is returned with no new board cards.
						if (originalCards.Trim().Remove("\0").TryParseCards(out var cards))
						{
							deal.NewBoardCards.AddRange(cards);
						}
					}
				}

				return deal;
			}

			throw new ArgumentException(tokens[0]);
		}

		/// <summary>
		/// Matches the exact, case-sensitive type name; anything else throws ArgumentException with
		/// that name as the message.
		/// </summary>
		public static DynamicMessageTypes GetMessageType(string stroke)
		{
			if (stroke == "Action")
				return DynamicMessageTypes.Action;

			if (stroke == "StartHand")
				return DynamicMessageTypes.StartHand;

			if (stroke == "Deal")
				return DynamicMessageTypes.Deal;

			throw new ArgumentException(stroke);
		}

		/// <exception cref="InvalidDataException">Не могу прочитать ник</exception>
		private static PlayerMessageData ParsePlayer(string msg, SideSoftware sideSoftware)
		{
			var tokens = msg.Split(ThirdLevelSeparator).ToList();
			PlayerMessageData player = new PlayerMessageData { SeatNmb = tokens[0].ToInt() + 1 };

			if (tokens[1] == "EmptySeat")
				return null;

			player.Nickname = tokens[1].Trim();

			// если на столе сказали ник, но нет никаких данных - значит это сказали сид сейвер
			if (tokens.Count == 2)
			{
				player.IsSittingOut = true;
				return player;
			}

			if (tokens.Count < 5)
				return null;

			player.InitialStacksize = sideSoftware.IsCaption() ? tokens[2].ToInt() / 100.0 : Convert.ToDouble(tokens[2], CultureInfo.InvariantCulture);

			if (player.InitialStacksize.IsAlmostEqual(-1))
				player.InitialStacksize = 1; // фейковый игрок, который покинул игру

			// каптор говорит о том, что седанул, когда игрок уже покинул игру
			// в этом случае его позиция = -1
			if (sideSoftware.IsCaption() && tokens[3] == "-1")
				return null;

			player.Position = getPositionByIndex(tokens[3]);
			// The player is active only when the flag field contains "1", and only active players
			// are required to have a nickname.
			player.IsSittingOut = !tokens[4].Contains("1");
			if (!player.IsSittingOut && string.IsNullOrWhiteSpace(player.Nickname))
				throw new InvalidDataException($"Can't read nickname from dynamic message stroke = '{msg}'");

			return player;
		}

		/// <exception cref="ArgumentException"/>
		private static ActionTypes getActionType(string msg)
		{
			switch (msg)
			{
				case "1":
				case "\0":
					return ActionTypes.Fold;
				case "2":
					return ActionTypes.Call;
				case "4":
					return ActionTypes.Raise;
				case "8":
					return ActionTypes.Check;
				case "16":
					return ActionTypes.Bet;
				default:
					throw new ArgumentException("in getActionType");
			}
		}

		private static Positions getPositionByIndex(string msg)
		{
			// Position index n becomes the flag 1 << n, e.g. "3" gives 8.
			return (Positions)(1 << msg.ToInt());
		}
	}
}
