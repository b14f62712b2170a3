/*
 * Tracks table seats and partial hand captures, and turns them into hand state. SeatState holds
 * one player's values in validator wrappers; it is built from an ScPlayerState, checked against
 * later ones, and turned into a PlayerSeatState snapshot or text. SeatCollection keeps SeatState
 * objects in insertion order and uses each seat's HandInfo identity for lookups, compatibility
 * tests, index-by-index verification and history lines. PartialHandFrame holds table, board, game
 * number and FrameSeat data from one capture. It either builds a new HandState or updates an
 * existing one, and it tests whether the capture belongs to a given hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ActionFiltering;
using App.Choices;
using ByteReading;
using Common;
using Gurock.SmartInspect;
using dalbeRel;
using HandHistoryExport;
using HandModels;
using Placeholders;
using ZenreVex.Poker;
using C = HandFrameBuilding.FrameSeat;

namespace HandFrameBuilding
{
	public class SeatState
	{
		/// <summary>
		/// Starts as an empty PlayerReference, so the identity checks below can read HandInfo
		/// without a null test; every other field stays null until it is assigned.
		/// </summary>
		public PlayerReference				HandInfo		= new PlayerReference();

		public MoneyValidator				StackSize;

		public AmountValidator				BetAmount;

		public ValidatedValue<StageCode>	GameState;

		public ValidatedValue<Format>		GameRole;

		public CardsValidator				PocketCards;

		public FlagValidator				IsDealer;

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsStackEmpty() => (HandInfo.ShowId != null && HandInfo.ShowId.Current() != "0") || (HandInfo.Uuid != null && HandInfo.Uuid.Current() != 0);

		/// <summary>
		/// Passes both numbers to HandInfo.MatchesId; the SeatCollection lookups depend on this
		/// test.
		/// </summary>
		public bool MatchesStackAndBet(int stack, long bet) => HandInfo.MatchesId(stack, bet);

		/// <summary>
		/// Position of player calculate and updated by HandFramePartial
		/// </summary>
		public bool TryGetPosition(int seatNumber, out	ZenreVex.Poker.Positions position)
		{
			// A set IsDealer flag decides first. The dealer gets SB on seat 2 and BTN elsewhere,
			// and a non-dealer on seat 2 gets BB. Otherwise GameRole decides; for example,
			// IsDealer false, seat 3 and GameRole Layout3 give BB.
			if (IsDealer != null)
			{
				if (IsDealer.Current())
				{
					position =	seatNumber == 2
						? ZenreVex.Poker.Positions.SB
						: ZenreVex.Poker.Positions.BTN;
					return true;
				}
				
				if (seatNumber == 2)
				{
					position = ZenreVex.Poker.Positions.BB;
					return true;
				}
			}

			if (GameRole != null && GameRole.Current() == Format.Layout2)
			{
				position = ZenreVex.Poker.Positions.SB;
				return true;
			}

			if (GameRole != null && GameRole.Current() == Format.Layout3)
			{
				position = ZenreVex.Poker.Positions.BB;
				return true;
			}
			
			if (GameRole != null && GameRole.Current() == Format.Layout5)
			{
				position = ZenreVex.Poker.Positions.Straddle;
				return true;
			}

			// With no matching flag or role, position is the enum default and the caller must
			// ignore it.
			position = default(ZenreVex.Poker.Positions);
			return false;
		}

		public InspectorViewerContext AddInspectorValues(InspectorViewerContext context)
		{
			// Identity values are written first, then each validator under its field name,
			// including null ones.
			HandInfo.WriteInspectorContext(context);
			((ValueListViewerContext)context).AppendKeyValue("StackSize",	StackSize);
			((ValueListViewerContext)context).AppendKeyValue("BetAmount",	BetAmount);
			((ValueListViewerContext)context).AppendKeyValue("GameState",	GameState);
			((ValueListViewerContext)context).AppendKeyValue("GameRole",	GameRole);
			((ValueListViewerContext)context).AppendKeyValue("PocketCards", PocketCards);
			((ValueListViewerContext)context).AppendKeyValue("IsDealer", IsDealer);
			return context;
		}

		public void AppendDescription(StringBuilder builder,
						String	prefix = null)
		{
			// Pads each value to a fixed width so lines for several seats line up in columns;
			// IsDealer is written unpadded at the end.
			builder.AppendLine(
				String.Format(
					"{0}{1}; stack={2} bet={3} state={4} role={5} cards={6} isDealer={7}"
					, prefix
					, HandInfo.Describe()
					, ((StackSize?.Current().ToString()))	.AddSpaces(5)
					, ((BetAmount?.Current().ToString()))	.AddSpaces(5)
					, ((GameState?.Current().ToString()).AddSpaces(23))
					, ((GameRole?.Current().ToString()).AddSpaces(26))
					,	(PocketCards?.Current()).AddSpaces(4)			,IsDealer?.Current()));
		}

		/// <summary>
		/// A field that is null on this seat is skipped, so the test is not symmetric. A set field
		/// must equal the other seat's current value, and a null there lifts to null and fails the
		/// check.
		/// </summary>
		public bool IsEquivalentTo(SeatState other)
		{
			if (	HandInfo.IsSameAs(other.HandInfo)
				&&	(StackSize				== null	|| StackSize.Current()		== other.StackSize?.Current())
				&&	(BetAmount				== null	|| BetAmount.Current()		== other.BetAmount?.Current())
				&&	(GameState				== null	|| GameState.Current()		== other.GameState?.Current())
				&&	(GameRole				== null	|| GameRole.Current()		== other.GameRole?.Current())
				&&	(PocketCards			== null	|| PocketCards.Current()	== other.PocketCards?.Current())
				&&	(IsDealer				== null	|| IsDealer.Current()		== other.IsDealer?.Current()))
			{
				return true;
			}

			return false;
		}

		//--------------------------------------------------

		public static SeatState FromPlayer(ScPlayerState player)
		{
			 // Copies one captured player into fresh validators, casting the D and C amounts to
			 // int. The identity comes from player.A.
			 SeatState result = new SeatState
			 {
				 BetAmount		= new AmountValidator((int)player.D),
				 GameRole		= new ValidatedValue<Format>(player.B),
				 GameState		= new ValidatedValue<StageCode>(player.a),
				 PocketCards	= new CardsValidator(player.f()),
				 StackSize		= new MoneyValidator((int)player.C),
				 HandInfo		= new PlayerReference
				 {
					 Nickname	=	new NameValidator (player.A.C)
					 , ShowId	=	new NumericStringValidator (player.A.o())
					 , Uuid		=	new PositiveAmountValidator ((int)player.A.A)
					 , ChipCount	=	new PositiveAmountValidator ((int)player.A.Balance)
				 }
				 ,IsDealer	= new FlagValidator(player.g())
			 };
			 return result;
		}

		public PlayerSeatState ToSnapshot()
		{
			PlayerSeatState result = new PlayerSeatState();

			// The snapshot shares this seat's validator objects instead of making new ones.
			result.Identity = HandInfo.ToIdentity();

			result.StackSize = StackSize;

			result.BetAmount = BetAmount;

			result.PocketCards = PocketCards;

			result.IsDealer = IsDealer;
				// A seat is reported as sitting out only when StackSize is 0 and GameState is
				// Stage1 or Stage2; a null StackSize or GameState gives false.
				result.IsSittingOut = new FlagValidator(StackSize != null && StackSize.Current() == 0
				&& GameState != null && (GameState.Current() == StageCode.Stage2 || GameState.Current() == StageCode.Stage1));

				return result;
		}

		//--------------------------------------------------
		/// <summary>
		/// Release all references with other objects, not for normal usage in regular time
		/// </summary>
		public void Release()
		{
			// Releases HandInfo and calls MarkVerified on each validator that is present; null
			// fields are skipped.
			HandInfo.Release();
			StackSize?.MarkVerified();
			BetAmount?.MarkVerified();
			GameRole?.MarkVerified();
			GameState?.MarkVerified();
			PocketCards?.MarkVerified();
			IsDealer?.MarkVerified();
		}

		/// <summary>
		/// Validate state, if the data does not match then raise throw new ZenreVex.Common.ComparisonException(...)
		/// </summary>
		public void VerifyAgainst( ScPlayerState player, int seatNumber)
		{
			// Checks run in a fixed order and the first mismatch throws a ComparisonException
			// naming that field. A null validator lifts to null, which differs from any non-null
			// player value, so it throws too.
			HandInfo.ValidateAgainst(player.A, seatNumber);
			if (StackSize?.Current() != player.C)
			{
				throw new ZenreVex.Common.ComparisonException("StackSize");
			}

			if (BetAmount?.Current() != player.D)
			{
				throw new ZenreVex.Common.ComparisonException("BetAmount");
			}

			if (PocketCards?.Current() != player.f())
			{
				throw new ZenreVex.Common.ComparisonException("PocketCards");
			}
			
			if (IsDealer?.Current() != player.g())
			{
				throw new ZenreVex.Common.ComparisonException("IsDealer");
			}
			
			if (GameState?.Current() != player.a)
			{
				throw new ZenreVex.Common.ComparisonException("GameState");
			}

			if (GameRole?.Current() != player.B)
			{
				throw new ZenreVex.Common.ComparisonException("GameRole");
			}
		}

		public override string ToString()
		{
			// A missing stack, bet or state is printed as "??". Dealer and cards are added only
			// when present.
			string result = 
				String.Format(
						"{0}; stack={1}, bet={2}, state={3}"
						, HandInfo
						, (StackSize	 ?.Current().ToString() ?? "??")
						, (BetAmount	 ?.Current().ToString() ?? "??")
						, (GameState	 ?.Current().ToString() ?? "??"));
			
			if (IsDealer?.Current() ?? false)
			{
				result += ", Dealer";
			}

			if (PocketCards?.Current() != null)
			{
				result += ", " + PocketCards.Current();
			}

			return result;
		}
	}

	public class SeatCollection
	{
		/// <summary>
		/// Seat order is insertion order; VerifyPlayers pairs this list with other lists by index.
		/// </summary>
		public List<SeatState> Seats = new List<SeatState>();

		public SeatState CreateSeat()
		{
			var result = new SeatState();

			Seats.Add(result);

			return result;
		}

		//--------------------------------------------------

		public SeatState FindSeatByName(string name)
		{
			// Returns the first seat whose Nickname matches, or null; seats without a Nickname
			// never match a non-null name.
			return Seats.FirstOrDefault(seat => seat.HandInfo.Nickname?.Current() == name);
			
		}

		public SeatState FindSeat(ValidatedValue<int> stack, ValidatedValue<long> bet)
		{
			// A null wrapper counts as 0, so a missing Uuid searches for 0.
			return FindSeatByStackBet(stack?.Current() ?? 0, bet?.Current() ?? 0L);
		}

		public SeatState FindSeatByStackBet(int stack, long bet)
		{
			return Seats.FirstOrDefault(seat => seat.MatchesStackAndBet(stack, bet));
			
		}

		public SeatState FindSeatForAction(PlayerId playerId)
		{
			// The action's Uuid is truncated to int and passed as the first number of the
			// stack-and-bet match, with a() as the second.
			return FindSeatByStackBet((int)playerId.Uuid, playerId.a());
		}

		public bool HasSeatForAction(PlayerId playerId)
		{
			return HasSeatWithStackBet((int)playerId.Uuid, playerId.a());
		}

		public bool HasSeatWithStackBet(int stack, long bet)
		{
			return Seats.Any(seat => seat.MatchesStackAndBet(stack, bet));
		}

		public List<long> GetStacks()
		{
			// Collects each seat's Uuid value in seat order, using 0 when the Uuid is missing.
			return Seats.Select(seat => (long)(seat.HandInfo.Uuid?.Current() ?? 0)).ToList();
		}

		public void AddSeat(SeatState seat)
		{
			Seats.Add(seat);
		}

		/// <summary>
		/// Same as AddSeat.
		/// </summary>
		public void Add(SeatState seat) => AddSeat(seat);

		[System.Runtime.CompilerServices.SpecialName]
		public IEnumerable<SeatState> GetSeatsInPlay()
		{
			// Keeps only seats for which IsStackEmpty is false, that is, seats with neither a
			// non-"0" ShowId nor a non-zero Uuid.
			return Seats.Where(seat => !seat.IsStackEmpty());
			
		}

		public PlayerCollection ToSeatStates()
		{
			var result = new PlayerCollection();
			// Each seat becomes a snapshot through ToSnapshot, in the same order.
			result.Players = Seats.ToList(seat => seat.ToSnapshot());

			return result;
		}

		//--------------------------------------------------

		public bool IsCompatibleWith(SeatCollection other)
		{
			// A missing other collection is compatible only with an empty or null seat list.
			if (other == null)
			{
				return this.Seats == null || this.Seats.Count == 0;
			}
			// This collection may not hold more seats than the other.
			if (this.Seats.Count > other.Seats.Count)
			{
				return false;
			}
			var list = this.GetSeatsInPlay().ToList<SeatState>();
			if (list.Count > 0)
			{
				var otherList = other.GetSeatsInPlay().ToList<SeatState>();
				// Seats from GetSeatsInPlay are compared by position only while the other list has
				// an entry at that index, so extra entries on either side are not checked here.
				for (int i = 0; i < list.Count; i++)
				{
					if (otherList.Count > i && !list[i].IsEquivalentTo(otherList[i]))
					{
						return false;
					}
				}
			}
			// Every seat for which IsStackEmpty is true must be found in the other collection by
			// identity and be equivalent to it.
			foreach (var current in 
					this.Seats.Where<SeatState>(seat => seat.IsStackEmpty()))
			{
				// A seat with no usable Uuid and no ShowId cannot be looked up, so it is skipped.
				if ((current.HandInfo.Uuid == null || current.HandInfo.Uuid.Current() == 0) && current.HandInfo.ShowId == null)
				{
					continue;
				}
				// A show id that is not a number gives 0, so the seat is looked up by its uuid alone.
				var showId = current.HandInfo.ShowId;
				var bet = (showId != null && long.TryParse(showId.Current(), out var showIdNumber)) ? 
					showIdNumber : 
					0L;
				// The Uuid goes in as the first number and the parsed show id as the second.
				var match = other.FindSeat(current.HandInfo.Uuid, new ValidatedValue<long>(bet));
				if (match == null)
				{
					return false;
				}
				if (!current.IsEquivalentTo(match))
				{
					return false;
				}
			}
			return true;
		}

		public static SeatCollection FromHand(RoomStateChange hand)
		{
			SeatCollection result = new SeatCollection();

			// Null player slots are skipped, so seat indexes can differ from the hand's player
			// indexes.
			for (int i = 0; i < hand.Room.Players.Count; i++)
			{
				var player = hand.Room.Players[i];
				if (player != null)
				{
					result.AddSeat(SeatState.FromPlayer(player));
				}
			}

			return result;
		}

		//--------------------------------------------------
		/// <summary>
		/// Release all references with other objects, not for normal usage in regular time
		/// </summary>
		public void ReleaseSeats()
		{
			// Null entries in the list are tolerated.
			Seats.ForEach(seat => seat?.Release());
		}

		public InspectorViewerContext LogSeats(InspectorViewerContext context)
		{
			foreach ( SeatState seat in Seats)
			{
				// Each seat gets its own inspector group, headed by its Uuid and stack, before its
				// values are added.
				context.StartGroup(string.Format("{0},  stack={1}", seat.HandInfo.Uuid, seat.StackSize));
				seat.AddInspectorValues(context);
			}
			
			return context;
		}

		/// <summary>
		/// Validate state, if the data does not match then raise throw new ZenreVex.Common.ComparisonException(...)
		/// </summary>
		public void VerifyPlayers(StateDetails details)
		{
			// Seats and players are paired by index, so both lists must be the same length. Seat
			// numbers passed on are 1-based: Seats[0] is checked as seat 1.
			if (Seats.Count != details.Players.Count)
			{
				throw new ZenreVex.Common.ComparisonException("Players counts are not equal");
			}

			for (int i = 0; i < Seats.Count; i++)
			{
				var seat	= Seats[i];
				var player	= details.Players[i];
				seat.VerifyAgainst(player, i + 1);
			}
		}

		public void AppendHistory( StringBuilder builder,  RoomStateChange hand)
		{
			if (hand != null)
			{
				// One line per player in hand order. Empty slots and players with no seat matching
				// their Uuid get an empty line, so the lines stay aligned with the hand's seat order.
				foreach (var player in hand.Room.Players)
				{
					var seat = Seats.FirstOrDefault(m => player != null && m.HandInfo.Uuid?.Current() == player.A.A);
					if (seat != null)
					{
						seat.AppendDescription(builder);
					}
					else
					{
						builder.AppendLine();
					}
				}

				// Seats whose Uuid matches no player in the hand are added after the aligned
				// lines, with a "NEW " prefix.
				foreach (var seat in Seats.Where(m => !hand.Room.Players.Any(p => p != null && p.A.A == m.HandInfo.Uuid?.Current())))
				{
					seat.AppendDescription(builder, "NEW ");
				}
			}
			else
			{
				// Without a hand there is nothing to align with, so every seat is written in list
				// order.
				foreach (var seat in Seats)
				{
					seat.AppendDescription(builder);
				}
			}
		}

		public override string ToString()
		{
			string result = string.Format("{0} players", this.Seats.Count);
			return result;
		}

	}
	
	/// <summary>
	/// Immediate snatshot of current rounds status
	/// One street could be presendted as one or more StateInfo objects
	/// </summary>
	public class PartialHandFrame
	{
		//--------------------------------------------------

		public TableInfo Table;

		public string Board;
		/// <summary>
		/// Any value here makes ToHandState and ApplyToHandState throw NotImplementedException, so
		/// it must stay null for those calls.
		/// </summary>
		public int? Pot;

		//--------------------------------------------------

		public long? GameNumber;

		//--------------------------------------------------

		public Streets? CurrentStreet;

		//--------------------------------------------------

		public bool? IsPreResultFrame;

		public bool? IsResultFrame;

		public DateTime Timestamp;

		//--------------------------------------------------
		[System.Runtime.CompilerServices.SpecialName]
		public bool HasMinimumPlayers()
		{
			// Only when Stakes.c() is true does it need at least four non-null participants;
			// otherwise it returns false.
			if (this.Table.Stakes != null && this.Table.Stakes.c())
			{
				return this.Seats.Participants.CountAtLeast(4, seat => seat != null);
			}
			return false;
		}

		//--------------------------------------------------
		[System.Runtime.CompilerServices.SpecialName]
		public bool HasCurrentSeat()
		{
			// True when Seats.a() returns a seat; TryGetCurrentSeat reads the same call.
			return Seats.a() != null;
		}

		public bool AllSeatsAccountedFor()
		{
			// The participant count must equal TableSize. Then each participant with
			// ParticipateInHand true must pass Player.A for the room's HasPokerMasterAlternative
			// setting.
			if (this.Seats.Participants.Count == this.Table.TableSize)
			{
				return this.Seats.Participants.Where(seat => seat.ParticipateInHand.GetValueOrDefault())
					.All(seat => seat.Player.A(RoomAttributeExtensions.HasPokerMasterAlternative(Table.Room)));
			}
			return false;
		}

		public bool HasPendingAction()
		{
			bool allInFound = false;
			// Only seats for which A() is true are examined.
			foreach (C seat in Seats.Participants)
			{
				if (seat.A())
				{
					// Stack counts as zero within 1e-5; a null Stack never counts.
					if (seat.Stack?.IsAlmostZero(1e-5) == true)
					{
						// A zero stack on a non-hero seat means action is pending right away; a
						// hero seat only sets the flag.
						if (seat.Player?.IsHeroSeat == true)
						{
							allInFound = true;
						}
						else
						{
							return true;
						}
					}
				}
			}

			if (allInFound)
			{
				// With an all-in found, the action is pending only if no seat without ixy has Displayed
				// set.
				return this.Seats.Participants.Where(seat => seat.Player?.IsHeroSeat != true)
					.All(seat => !seat.Displayed.GetValueOrDefault());
			}
			return false;
		}

		//--------------------------------------------------

		public bool TryGetCurrentSeat(out C seat)
		{
			seat = this.Seats.a();
			return seat != null;
		}

		/// <summary>
		/// Partial hand state clearly belongs to specified hand frame
		/// Return false result does not guarantee that this partial hand state belongs to specified frame
		/// </summary>
		public bool MatchesHandNumber(HandState handState)
		{
			// GameNumber must be non-zero and one above Info.GetGameNumber(); for example 41 matches
			// GameNumber 42.
			if (GameNumber.HasValue
				&& GameNumber.Value != 0
				&& GameNumber.Value == handState.Info.GetGameNumber() + 1L
				)
			{
				return true;
			}
			// Falls back to hole cards only when both SeatNumber values are non-zero and differ.
			C seat = Seats.a();
			// Both seat numbers must be known and non-zero; equal numbers fall through to false.
			if (seat != null
				&& seat.SeatNumber.HasValue
				&& seat.SeatNumber.Value != 0 
				&& handState.Info.A() != 0 
				&& seat.SeatNumber != handState.Info.A())
			{
				return HasMatchingHoleCards(handState);
			}
			return false;
		}

		public bool HasMatchingHoleCards(HandState handState)
		{
			// Only stored players with a non-empty id are tried. The first frame seat with the
			// same seat number and a matching player id gives true.
			foreach (var player in handState.HandMemory.hmn.Where(p => p.GetPlayerId()?.IsNotEmpty() ?? false))
			{
				C seat = this.Seats.a(player.GetSeatNumber());
				if ( seat?.Player != null 
					&& seat.Player.ToPlayerId().A(player.GetPlayerId())
					)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasBlindDifference(HandState handState)
		{
			// Same test as TryGetBlindDifference, with the difference discarded.
			return this.TryGetBlindDifference(handState, out int difference);
		}

		public bool TryGetBlindDifference(HandState handState, out int difference)
		{
			List<int> list = new List<int>();
			difference = 0;
			// The larger of Blinds.B and Blinds.A is passed to HandMemory.A and HasPlayerWithStack
			// as the matching margin.
			double max = Math.Max(handState.Info.VariantInfo.Blinds.B, handState.Info.VariantInfo.Blinds.A);
			int activeCount = 
				this.Seats.Participants.NotNull<C>().Count<C>(seat => seat.ParticipateInHand.GetValueOrDefault());
			// Fewer than two participating seats gives no result.
			if (activeCount >= 2)
			{
				foreach (C current in this.Seats.Participants.Where(seat => seat.SeatNumber.HasValue))
				{
					if (current.Stack.HasValue)
					{
						HandPlayer player = handState.HandMemory.A(current.Stack.Value, current.SeatNumber.Value, max);
						if (player != null)
						{
							// A positive diff means the frame's seat number is higher than the
							// stored player's; for example, frame seat 5 against stored seat 3
							// gives 2.
							int diff = current.SeatNumber.Value - player.GetSeatNumber();
							if (handState.Players.HasPlayerWithStack(current.Stack.Value, max))
							{
								// A player found on the same seat means there is no shift, so the
								// search ends with false.
								if (diff == 0)
								{
									return false;
								}
								list.Add(diff);
							}
							// One recorded diff is enough with up to four active seats, two with
							// more, and all must be equal. For example, six active seats with
							// diffs 2 and 2 give difference 2. The check also runs after a player
							// whose stack HasPlayerWithStack rejects.
							if (list.Count >= ((activeCount <= 4) ? 1 : 2) && list.AllEqual<int>())
							{
								difference = list[0];
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// From current model to hand state
		/// </summary>
		public HandState ToHandState()
		{
			// Builds a fresh HandState; Seats, board, street and time come only from this frame.
			var handState = new HandState();

			if (Table != null)
			{
				Table.CopyTo(handState.Info.VariantInfo);
			}
			if (!string.IsNullOrWhiteSpace(Board))
			{
				handState.Community = new BoardState()
				{
					hqo = dalbeRel.Board.Parse(Board)
				};
			}
			if (Pot.HasValue)
			{
				throw new System.NotImplementedException("Pot in partial hand frame is not implemented");
			}
			if (GameNumber.HasValue && Table != null)
			{
				// A PokerMaster table without a TableName never gets a game number. Elsewhere a
				// non-zero number is stored plus one (41 becomes 42) and 0 stays 0.
				if (Table.Room != ZenreVex.Poker.Rooms.PokerMaster || Table.TableName != null)
				{
					handState.Info.A((long)((GameNumber.Value != 0) ? (GameNumber.Value + 1) : 0));
				}
			}
			if (CurrentStreet.HasValue)
			{
				handState.CurrentStreet = CurrentStreet.Value;
			}
			handState.Info.A(Timestamp);

			C currentSeat = Seats.a();
			// A seated player the frame shows as not dealt in is locked out of this hand.
			handState.Info.VariantInfo.Rules.LockedSeats.AddRange(Seats.Participants.Where(seat => seat.SeatNumber.HasValue && seat.ParticipateInHand == false && !seat.IsSeatOpened).Select(seat => seat.SeatNumber.Value));
			
			// Only seats with SeatNumber and ParticipateInHand set become players.
			foreach ( C pokerData in Seats.Participants.Where( seat => seat.SeatNumber.HasValue && seat.ParticipateInHand.GetValueOrDefault()))
			{
				// The HandPlayer is registered before pokerData.A fills it.
				var handPlayer	= new HandPlayer();
				handState.HandMemory.a(handPlayer);

				pokerData.A(handPlayer);

				if (	currentSeat						!= null
					&&	currentSeat.SeatNumber					!= null
					)
				{
					handState.Info.A(currentSeat.SeatNumber.Value);
				}


				var playerInfo = new PlayerInfo()
				{
					PlayerInfoCommon	= pokerData.Player.ToPlayerId(),
					IsDealer	= pokerData.Dealer.GetValueOrDefault()
				};
				playerInfo.A(pokerData.SeatNumber.Value);


				// Pocket cards are taken only when the trimmed text has two characters per card; a
				// game whose PocketCardsCount is 2 needs exactly four.
				if (		!string.IsNullOrWhiteSpace(pokerData.PocketsAsString)
					&&	pokerData.PocketsAsString.Trim().Length == (handState.Info.VariantInfo.GameType.g()).PocketCardsCount() * 2
					)
				{
					playerInfo.PocketCards = pokerData.PocketsAsString.Trim();
				}

				handState.Info.Players.hjw.Add(playerInfo);
				handPlayer.LiveSeat = playerInfo;
				
				if (playerInfo.PlayerInfoCommon.IsHeroVerified)
				{
					// For this player the raw PocketsAsString replaces PocketCards with no trim or length check.
					playerInfo.PocketCards = pokerData.PocketsAsString;

					handState.Info.A(true);
					handState.Info.a(playerInfo.PlayerInfoCommon.Uuid);
					handState.Info.a(playerInfo.PlayerInfoCommon.ShowId);

					handState.Info.A(playerInfo.PlayerInfoCommon.ShowId ?? playerInfo.PlayerInfoCommon.Nickname);
				}
			}
			// The loop below reads each player's Pos after this ActionSorter.A call.
			ActionSorter.A(handState.Info.Players.hjw, handState.Info.A(), handState.Info.E(), handState.Info.VariantInfo.TableSize,
				handState.Info.VariantInfo.GameType.G());
			
			foreach (var player in handState.Info.Players.hjw)
			{
				// Each listed player is looked up in HandMemory by seat number, so both lists must
				// hold the same seats.
				var	playerActionChip	= handState.HandMemory.A(player.GetSeatNumber());

				// The stack is rebuilt by adding back posted amounts. For example, chip stack 100
				// and Blinds.B 1 give 101; an SB with Blinds.A 2 then reaches 103 and that SB
				// amount becomes StreetAmount.
				player.Stack = playerActionChip.Stack + handState.Info.VariantInfo.Blinds.B;
				if (player.Pos == ZenreVex.Poker.Positions.SB)
				{
					player.SmallBlindAmount = handState.Info.VariantInfo.Blinds.A;
					playerActionChip.StreetAmount = player.SmallBlindAmount;
					player.Stack += handState.Info.VariantInfo.Blinds.A;
				}
				else if (player.Pos == ZenreVex.Poker.Positions.BB)
				{
					player.BigBlindAmount = handState.Info.VariantInfo.Blinds.a;
					playerActionChip.StreetAmount = player.BigBlindAmount;
					player.Stack += handState.Info.VariantInfo.Blinds.a;
				}
				else if (player.Pos == ZenreVex.Poker.Positions.Straddle)
				{
					player.StraddleAmount = handState.Info.VariantInfo.G().FirstStraddle;
					playerActionChip.StreetAmount = player.StraddleAmount;
					player.Stack += handState.Info.VariantInfo.G().FirstStraddle;
				}
				playerActionChip.LiveSeat = player;
			}
			
			handState.HandMemory.A(default(Streets));

			return handState;
		}

		public bool HasUnmatchedAllIn(HandState handState)
		{
			// Only participating, seat-numbered seats with Displayed set are checked.
			foreach (var m in 
				from m in this.Seats.Participants
					where m.SeatNumber.HasValue && m.ParticipateInHand.GetValueOrDefault() && m.Displayed.GetValueOrDefault()
					select m)
			{
				var playerId = m.Player?.ToPlayerId();

				if (playerId != null && playerId.IsNotEmpty())
				{
					// Returns true when no stored player is on that seat, or when the stored
					// player has a different non-empty id. A stored player with an empty id counts
					// as a match.
					var matched = handState.HandMemory.a(m.SeatNumber.Value);
					if (
							matched == null
						||	(!matched.GetPlayerId().A(playerId) && matched.GetPlayerId().IsNotEmpty())
					)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Update existing state
		/// </summary>
		public HandState ApplyToHandState(HandState handState)
		{
			// Unlike ToHandState, this edits the given state in place, so it needs one.
			if (handState == null)
			{
				throw new System.ArgumentNullException("handState");
			}

			if (Table != null)
			{
				Table.CopyTo(handState.Info.VariantInfo);
			}

			if (!string.IsNullOrWhiteSpace(Board))
			{
				handState.Community = new BoardState()
				{
					hqo = dalbeRel.Board.Parse(Board)
				};
			}

			if (Pot.HasValue)
			{
				throw new System.NotImplementedException("Pot in partial hand frame is not implemented");
			}
			if (GameNumber.HasValue && Table != null)
			{
				if (Table.Room != ZenreVex.Poker.Rooms.PokerMaster || Table.TableName != null)
				{
					// Unlike ToHandState, the game number is stored as given, with no +1.
					handState.Info.A((long)GameNumber.Value);
				}
			}
			if (CurrentStreet.HasValue)
			{
				handState.CurrentStreet = CurrentStreet.Value;
			}

			// Seat data reaches the existing state only through Seats.A; players are not rebuilt
			// here.
			Seats.A(handState);

			return handState;
		}

		//--------------------------------------------------
		public InspectorViewerContext LogFrame(InspectorViewerContext context)
		{
			// The frame's own values go under one group; the seats follow under a second group
			// named with the participant count.
			context.StartGroup("HandFramePartial");

			if (Table != null)
			{
				Table.Log(context);
			}

			((ValueListViewerContext)context).AppendKeyValue("Board", Board);
			((ValueListViewerContext)context).AppendKeyValue("Pot", Pot);
			((ValueListViewerContext)context).AppendKeyValue("GameNumber", GameNumber);
			((ValueListViewerContext)context).AppendKeyValue("CurrentStreet", CurrentStreet);

			((ValueListViewerContext)context).AppendKeyValue("IsResultFrame", IsResultFrame);
			((ValueListViewerContext)context).AppendKeyValue("IsPreResultFrame", IsPreResultFrame);

			context.StartGroup(string.Format("{0} players", Seats.Participants.Count));
			Seats.A(context);

			return context;
		}
		//--------------------------------------------------

		public FrameSeats Seats = new FrameSeats();
	}
}
