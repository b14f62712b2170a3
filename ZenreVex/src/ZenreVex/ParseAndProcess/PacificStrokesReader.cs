/*
 * Lets the base reader handle big-blind posts by players who were not read earlier. At most once
 * per reader, it creates a player for the first such post, adds it to both player lists, and moves
 * the reader past the nickname. The new player gets a stack of 100 big blinds and the seat after
 * the small-blind poster.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
	public class PacificStrokesReader : StrokesReader
	{
		public PacificStrokesReader(IList<string> strokes, HandParseResult handParseResult) : base(strokes, handParseResult)
		{
		}

		public PacificStrokesReader(IList<string> strokes) : base(strokes)
		{
		}

		private bool _bbPosterFoundTempFix;

		public override PlayerParsedData? ReadPlayer()
		{
			var player = base.ReadPlayer();

			// The flag limits this to one player per reader. Later unmatched big-blind lines fall
			// through and return null.
			if (player is null && !_bbPosterFoundTempFix &&
				CurrentStroke.IndexOf("posts big blind", StringComparison.Ordinal) != -1)
			{
				_bbPosterFoundTempFix = true;
				HandParseResult.BBPosterFoundPacificProxy = true;
				var bbPlayer = new PlayerParsedData()
				{
					Nickname = CurrentStroke.Substring(0, CurrentStroke.IndexOf("posts big blind", StringComparison.Ordinal) - 1).Trim(),
					Stacksize = HandParseResult.BBAmount!.Value * 100,
					SeatNmb = PlayersSorted.First(h => h.PostedSmallBlind.HasValue && h.PostedSmallBlind.Value).SeatNmb + 1
				};
				// The seat wraps after the last seat, with 10 seats when TableSize is unknown: a
				// small blind in seat 6 at a 6-seat table gives 7, which becomes seat 1.
				if (bbPlayer.SeatNmb > (HandParseResult.TableSize ?? 10))
				{
					bbPlayer.SeatNmb = 1;
				}

				bbPlayer.PostedBigBlind = true;
				PlayersSorted.Add(bbPlayer);
				// PlayersSorted is kept longest nickname first, while the hand's list is kept in
				// seat order.
				PlayersSorted.SortBy(h => -h.Nickname.Length);
				HandParseResult.PlayersParseData.Add(bbPlayer);
				HandParseResult.PlayersParseData.SortBy(h => h.SeatNmb);

				Current.SkipTo(bbPlayer.Nickname.Length);
				return bbPlayer;
			}

			return player;
		}
	}
}
