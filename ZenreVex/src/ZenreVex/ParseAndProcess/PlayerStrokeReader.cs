/*
 * Fluent wrapper over a StringReader positioned on one player's line. Each method skips text or
 * reads a value, then stores the value in the player's parsed data or in the reader's
 * HandParseResult. Each method returns the same instance so calls can be chained. The values read
 * are whatever the reader finds at its current position, so callers must order skips and reads to
 * match the line's layout.
 */
using System;
using dalbeRel;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
	public class PlayerStrokeReader
	{
		public readonly PlayerParsedData Player;
		private readonly StringReader _parser;

		public StringReader Reader => _parser;

		public PlayerStrokeReader(PlayerParsedData playerParsedData, string stroke)
		{
			Player = playerParsedData;
			_parser = new StringReader(stroke);
			// Assumes the stroke starts with the nickname and begins reading just after it.
			Skip(playerParsedData.Nickname.Length);
		}

		/// <summary>
		/// Starts at the given reader's current position without skipping a nickname.
		/// </summary>
		public PlayerStrokeReader(PlayerParsedData playerParsedData, StringReader reader)
		{
			Player = playerParsedData;
			_parser = reader;
		}

		public PlayerStrokeReader Skip(int count = 1)
		{
			_parser.Skip(count);

			return this;
		}

		public PlayerStrokeReader SkipSpaces()
		{
			_parser.SkipSpaces();

			return this;
		}

		public PlayerStrokeReader ReadDouble(Action<double> action)
		{
			action(_parser.ReadDouble());

			return this;
		}

		public PlayerStrokeReader ReadCard(Action<Card> action)
		{
			action(_parser.ReadCard());

			return this;
		}

		public PlayerStrokeReader MoveAfter(string s)
		{
			_parser.SkipAfter(s);

			return this;
		}

		public PlayerStrokeReader ReadPotWonAtSdAfter(string s)
		{
			// Winnings are added to what the player already has, so pots of 10 and 4.5 leave
			// PotWonAtSd at 14.5.
			var potWonAtSd = Player.PotWonAtSd;
			var potWon = MoveAfter(s).Reader.ReadDouble();
			Player.PotWonAtSd = potWonAtSd + potWon;

			return this;
		}

		public PlayerStrokeReader ReadPotWonAtSd()
		{
			var potWonAtSd = Player.PotWonAtSd;
			var potWon = Reader.ReadDouble();
			Player.PotWonAtSd = potWonAtSd + potWon;

			return this;
		}

		/// <summary>
		/// Blind and ante amounts are stored on the hand result, not the player. Only the posting
		/// flag is set on the player.
		/// </summary>
		public PlayerStrokeReader ReadBBAmount()
		{
			_parser.HandParseResult.BBAmount = Reader.ReadDouble();
			Player.PostedBigBlind = true;

			return this;
		}

		public PlayerStrokeReader ReadSBAmount()
		{
			_parser.HandParseResult.SBAmount = Reader.ReadDouble();
			Player.PostedSmallBlind = true;

			return this;
		}

		public PlayerStrokeReader ReadAnte()
		{
			_parser.HandParseResult.Ante = Reader.ReadDouble();

			return this;
		}

		public PlayerStrokeReader ReadReturnedBet()
		{
			Player.ReturnedBet = Reader.ReadDouble();

			return this;
		}

		public PlayerStrokeReader ReadTournamentPlace()
		{
			// Reading a finishing place also marks the player as having left the tournament.
			Player.TournamentInfo.Place = _parser.ReadInt();
			Player.TournamentInfo.LeftTournament = true;

			return this;
		}

		public PlayerStrokeReader ReadPrize()
		{
			Player.TournamentInfo.AddPrize(_parser.ReadDouble());
			return this;
		}

		public PlayerStrokeReader ReadBounty()
		{
			Player.TournamentInfo.AddBounty(_parser.ReadDouble());
			return this;
		}

		public override string ToString()
		{
			return _parser.ToString()!;
		}
	}
}
