/*
 * Defines protobuf-serializable snapshots of a hand for the hand plot: run-it-twice boards, single
 * and grouped actions, and each player's result. Static From methods copy fields from the parsed
 * hand model into these plain objects and turn cards into strings. A player's result also records
 * showdown and muck, and an evaluated hand value when one can be computed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using dalbeRel;
using ProtoBuf;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using HandModels;
using System.Runtime.CompilerServices;
using h2ncoreNet;

#pragma warning disable 612, 618

namespace ZenreVex.DataView
{
	/// <summary>
	/// The ProtoMember numbers identify fields in serialized data, so changing or reusing one makes
	/// data written earlier read into the wrong field.
	/// </summary>
	[ProtoContract]
	public class RunItTwiceHandPlotInfo
	{
		[ProtoMember(1)]
		public Streets Street;
		[ProtoMember(2)]
		public string FirstRunCards;
		[ProtoMember(3)]
		public string SecondRunCards;
		[ProtoMember(4)]
		public string BaseBoard;

		public static RunItTwiceHandPlotInfo FromRunItTwiceBoard(RunItTwiceBoard board)
		{
			// BaseBoard is null when the source board has none.
			return new RunItTwiceHandPlotInfo()
			{
				BaseBoard = board.BaseBoard?.Abbreviation,
				Street = board.RunItTwiceStreet,
				FirstRunCards = board.RunnedCards1.ToCardsString(),
				SecondRunCards = board.RunnedCards2.ToCardsString(),
			};
		}
	}

	[ProtoContract]
	public class MultipleFoldsActionHandPlotInfo : IActionHandPlotInfo
	{
		// number of folds in a row from different players
		[ProtoMember(1)]
		public int FoldsCount;

		[ProtoMember(2)]
		public List<SingleActionHandPlotInfo> FoldActions;
	}

	[ProtoContract]
	public class SingleActionHandPlotInfo : IActionHandPlotInfo
	{
		[ProtoMember(1)]
		public string Nickname;
		[ProtoMember(2)]
		public ActionTypes Type;
		[ProtoMember(3)]
		public bool IsAllin;
		[ProtoMember(4)]
		public double Amount;

		public bool IsFoldAction => Type == ActionTypes.Fold;

		public static SingleActionHandPlotInfo FromActionInHand(ActionInHand action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));

			var result = new SingleActionHandPlotInfo()
			{
				Nickname = action.Nickname,
				Type = action.Type,
				IsAllin = action.IsAllin,
				Amount = action.Amount,
			};
			return result;
		}
	}

	[ProtoContract]
	public class PlayerResultHandPlotInfo
	{
		[ProtoMember(1)]
		public string PocketCards;
		[ProtoMember(2)]
		public PokerHands? HandValue;
		[ProtoMember(3)]
		public bool WentToShowdown;
		[ProtoMember(4)]
		public bool Mucked;
		[ProtoMember(5)]
		public double AmountWon;
		[ProtoMember(6)]
		public string Nickname;

		/// <summary>
		/// A win needs more than 0.001, so a zero result or a rounding residue such as 0.0004 is
		/// not counted as a win.
		/// </summary>
		public bool IsWinner => AmountWon > 0.001;
		// are known cards
		public bool HasKnownCards => !String.IsNullOrWhiteSpace(PocketCards);

		public static PlayerResultHandPlotInfo FromPlayerInHand(PlayerState playerInHand, HandRecord hand)
		{
			if(playerInHand == null) throw new ArgumentNullException(nameof(playerInHand));
			if (hand == null) throw new ArgumentNullException(nameof(hand));

			PlayerResultHandPlotInfo h = new PlayerResultHandPlotInfo()
			{
				Nickname = playerInHand.Nickname,
				AmountWon = playerInHand.AmountWon,
				PocketCards = playerInHand.PocketCards?.AbbreviationAhJs,
			};
			// Outside a showdown, WentToShowdown, Mucked and HandValue keep their defaults. At a
			// showdown, a player without pocket cards is marked as mucked.
			if (hand.IsShowdown)
			{
				h.WentToShowdown = true;
				if (playerInHand.PocketCards == null)
				{
					h.Mucked = true;
				}
				else if (hand.AreAllCommunityCardsAvailable() && !hand.IsRunItTwice)
				{
					// The hand is ranked only with a full board and a single run; otherwise, as
					// with two run-it-twice boards, HandValue stays null.
					h.HandValue = HandEvaluationHelper.EvaluatePokerHand(playerInHand.PocketCards.Cards, hand.Board.Cards, hand.PokerGame);
				}
			}

			return h;
		}
	}
}
