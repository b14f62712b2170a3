/*
 * Protobuf-net message for one table slot in a hand: the player reference, its Action and
 * LastAction codes, blind Posting, Amount, Stack, Position, card codes and further numeric fields
 * tagged up to 31. On top of the stored fields it offers helpers that turn raw codes into answers,
 * such as whether the slot is empty or folded, dealer or hero, and which seat to show. ToSeatInfo
 * gathers these into a PlayerSeatInfoLive for a given seat number and hero id. Several helpers
 * read Player without a null check, so callers test IsSittingOut or IsUnused first.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

using JalriVo;

using HandModels;

namespace App.Choices {
	[ProtoContract]
	public class ScPlayerState {

		private CardRef player;

		private StageCode action;
		
		private Format posting;
		
		private long amount;
		
		private long stack;
		
		private int position;
		
		private long time;
		
		private int[] cardCodes;
		
		private int dealerIndex;
		
		private int street;
		
		private long pot;
		
		private long bank;
		
		private int ordinal;
		
		private int sequence;
		
		private int fee;
		
		private int bonus;
		
		private long deadline;
		
		private int flags;
		
		private int attempts;
		
		private long seed;
		
		private int retries;
		
		private int phase;
		
		private int slot;
		
		private int tier;
		
		private int lane;
		
		private int mode;
		
		private int counter;
		
		private long checksum;
		
		private int[] extraCards;
		
		private StageCode lastAction;
		
		private int priority;

		/// <summary>
		/// Null marks an empty slot; IsHero, GetNickname and ToSeatInfo read through it unchecked
		/// and throw NullReferenceException on such a slot.
		/// </summary>
		[ProtoMember(1)]
		public CardRef Player {
			get { return this.player; }
			set { this.player = value; }
		}
		
		[ProtoMember(2)]
		public StageCode Action {
			get { return this.action; }
			set { this.action = value; }
		}
		
		/// <summary>
		/// Alternate names that only forward to other members; they add no state, so each returns
		/// exactly what its target returns.
		/// </summary>
		public CardRef A => this.Player;
		public StageCode a => this.Action;
		public Format B => this.Posting;
		public long C => this.Stack;
		public long D => this.Amount;
		public string f() => this.GetCardsText();
		public bool g() => this.IsDealer();
		public CardRef User => this.Player;
		public Format Role => this.Posting;
		public long Invested => this.Amount;
		public StageCode Stage => this.Action;
		public string GetNick() => this.GetNickname();
		public string GetCards() => this.GetCardsText();
		public ActionType? GetActionValue() => this.GetActionType();

		/// <summary>
		/// An empty slot: nobody sits in it, so it has no player to read.
		/// </summary>
		public bool IsSittingOut() => this.Player == null;

		/// <summary>
		/// The seat as the server gives it (Position counts from 0); the hero sits on seat 1, at the
		/// bottom centre of the PokerMaster table.
		/// </summary>
		public int GetSeatNumber(long heroUuid) => this.IsHero(heroUuid) ? 1 : this.Position + 1;

		/// <summary>
		/// The result is nullable, so callers must handle a missing ActionType.
		/// </summary>
		public ActionType? GetActionType() {
			return ActionConverter.ToActionType(this.Action);
		}

		/// <summary>
		/// Only StageCode.Stage4 counts as a bet; LastAction is not looked at.
		/// </summary>
		public bool IsBetAction() {
			return (this.Action == StageCode.Stage4);
		}

		[ProtoMember(3)]
		public Format Posting {
			get { return this.posting; }
			set { this.posting = value; }
		}
		
		[ProtoMember(4)]
		public long Amount {
			get { return this.amount; }
			set { this.amount = value; }
		}
		
		[ProtoMember(5)]
		public long Stack {
			get { return this.stack; }
			set { this.stack = value; }
		}
		
		/// <summary>
		/// Example: a non-hero with Position 3 is shown on seat 4, while the hero is put on seat 1
		/// whatever Position holds.
		/// </summary>
		[ProtoMember(6)]
		public int Position {
			get { return this.position; }
			set { this.position = value; }
		}
		
		[ProtoMember(7)]
		public long Time {
			get { return this.time; }
			set { this.time = value; }
		}
		
		/// <summary>
		/// Null means no codes were sent; HasFirstCards treats a 0 entry as a missing card.
		/// </summary>
		[ProtoMember(8)]
		public int[] CardCodes {
			get { return this.cardCodes; }
			set { this.cardCodes = value; }
		}

		/// <summary>
		/// True for any non-null array, even one of only zeros; HasFirstCards checks that the codes
		/// are set.
		/// </summary>
		public bool HasCards() {
			return this.CardCodes != null;
		}

		public string GetCardsText() {
			if (this.CardCodes == null) {
				return null;
			}
			return Cards.GetCardsName(this.CardCodes);
		}

		/// <summary>
		/// Checks only the first count codes: with CardCodes [14, 0], count 1 gives true, count 2
		/// fails at index 1, and count 3 fails on length. A count of 0 or less is true whenever the
		/// array is non-null.
		/// </summary>
		public bool HasFirstCards(int count) {
			if (this.CardCodes == null || this.CardCodes.Length < count) {
				return false;
			}
			for (int index = 0; index < count; index++) {
				if (this.CardCodes[index] == 0) {
					return false;
				}
			}
			return true;
		}
		
		[ProtoMember(9)]
		public int DealerIndex {
			get { return this.dealerIndex; }
			set { this.dealerIndex = value; }
		}

		/// <summary>
		/// Any positive DealerIndex marks the dealer; zero and negative values do not.
		/// </summary>
		public bool IsDealer() {
			return this.DealerIndex > 0;
		}
		
		[ProtoMember(10)]
		public int Street {
			get { return this.street; }
			set { this.street = value; }
		}
		
		[ProtoMember(11)]
		public long Pot {
			get { return this.pot; }
			set { this.pot = value; }
		}
		
		[ProtoMember(12)]
		public long Bank {
			get { return this.bank; }
			set { this.bank = value; }
		}
		
		[ProtoMember(13)]
		public int Ordinal {
			get { return this.ordinal; }
			set { this.ordinal = value; }
		}
		
		[ProtoMember(14)]
		public int Sequence {
			get { return this.sequence; }
			set { this.sequence = value; }
		}
		
		[ProtoMember(15)]
		public int Fee {
			get { return this.fee; }
			set { this.fee = value; }
		}
		
		[ProtoMember(16)]
		public int Bonus {
			get { return this.bonus; }
			set { this.bonus = value; }
		}
		
		[ProtoMember(17)]
		public long Deadline {
			get { return this.deadline; }
			set { this.deadline = value; }
		}
		
		[ProtoMember(18)]
		public int Flags {
			get { return this.flags; }
			set { this.flags = value; }
		}
		
		[ProtoMember(19)]
		public int Attempts {
			get { return this.attempts; }
			set { this.attempts = value; }
		}
		
		[ProtoMember(20)]
		public long Seed {
			get { return this.seed; }
			set { this.seed = value; }
		}
		
		[ProtoMember(21)]
		public int Retries {
			get { return this.retries; }
			set { this.retries = value; }
		}
		
		[ProtoMember(22)]
		public int Phase {
			get { return this.phase; }
			set { this.phase = value; }
		}
		
		[ProtoMember(23)]
		public int Slot {
			get { return this.slot; }
			set { this.slot = value; }
		}
		
		[ProtoMember(24)]
		public int Tier {
			get { return this.tier; }
			set { this.tier = value; }
		}
		
		[ProtoMember(25)]
		public int Lane {
			get { return this.lane; }
			set { this.lane = value; }
		}
		
		[ProtoMember(26)]
		public int Mode {
			get { return this.mode; }
			set { this.mode = value; }
		}
		
		[ProtoMember(27)]
		public int Counter {
			get { return this.counter; }
			set { this.counter = value; }
		}
		
		[ProtoMember(28)]
		public long Checksum {
			get { return this.checksum; }
			set { this.checksum = value; }
		}
		
		[ProtoMember(29)]
		public int[] ExtraCards {
			get { return this.extraCards; }
			set { this.extraCards = value; }
		}
		
		[ProtoMember(30)]
		public StageCode LastAction {
			get { return this.lastAction; }
			set { this.lastAction = value; }
		}
		
		[ProtoMember(31)]
		public int Priority {
			get { return this.priority; }
			set { this.priority = value; }
		}

		/// <summary>
		/// A hero id of 0 never matches, so an unset hero id cannot mark a slot whose HandId is 0
		/// as the hero.
		/// </summary>
		public bool IsHero(long heroId) {
			return heroId != 0 && this.Player.HandId == heroId;
		}

		public string GetNickname() {
			return this.Player.Identifier;
		}

		/// <summary>
		/// The fold test comes first and the null test precedes the HandId read, so
		/// short-circuiting keeps an empty slot from throwing here.
		/// </summary>
		public bool IsUnused() {
			return ActionConverter.IsFold(this.Action) || this.Player == null || this.Player.HandId == 0;
		}
		
		/// <summary>
		/// Needs a non-null Player. Posting sets at most one blind flag: Layout2 small blind,
		/// Layout3 big blind, Layout5 straddle, other values none. A null Identifier becomes an
		/// empty nickname; null CardCodes give null PocketCards.
		/// </summary>
		public PlayerSeatInfoLive ToSeatInfo(int seatNumber, long heroId) {
			return new PlayerSeatInfoLive {
				Stacksize = this.Stack,
				IsDealer = this.IsDealer(),
				IsHero = this.IsHero(heroId),
				Nickname = (this.Player.Identifier ?? ""),
				PocketCards = ((this.CardCodes != null) ? Cards.GetCardsName(this.CardCodes) : null),
				PostedBigBlind = (this.Posting == Format.Layout3),
				PostedSmallBlind = (this.Posting == Format.Layout2),
				PostedStraddle = (this.Posting == Format.Layout5),
				SeatNmb = seatNumber
			};
		}

		/// <summary>
		/// Prints Player, LastAction, then Action; unlike GetNickname it does not throw on an empty
		/// slot, since string.Format writes a null argument as empty.
		/// </summary>
		public override string ToString() {
			return string.Format("{0} {1} {2}", this.Player, this.LastAction.ToString(), this.Action.ToString());
		}
	}
}
