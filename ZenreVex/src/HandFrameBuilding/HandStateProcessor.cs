/*
 * Turns incoming table frames and side messages into hand-state snapshots and publishes them to
 * handStateChanged subscribers, all through a shared TableContext. ProcessFrame works in two
 * phases, switched by context.UsesCurrentHand. First it builds a players-only PendingHand from
 * seat frames. Once a preflop frame matches that hand's number, it builds CurrentHand and from
 * then on diffs per-seat stack snapshots against it through LiveHandStateDiff. The other public
 * methods patch the context with game numbers, table settings, identities, verification flags and
 * pocket cards. They rely on UpdateTableInfo having set ComparedBlockCount and PendingFlag
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ActionFiltering;
using App.Choices;
using App.Hud.Display;
using Common;
using Gurock.SmartInspect;
using dalbeRel;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using ZenreVex.ParseAndProcess.Helpers;
using JalriVo;
using HandHistoryExport;
using Placeholders;
using CashTableParticipant = HandFrameBuilding.FrameSeat;

namespace HandFrameBuilding;

public class HandStateProcessor
{
	/// <summary>
	/// Multicast handler list; each raise reads it once through the null-conditional call, so an
	/// unsubscribe on another thread cannot null it between check and invoke.
	/// </summary>
	private Action<HandActionContext> handStateChanged;

	[SpecialName]
	public void AddHandStateChanged(Action<HandActionContext> handler)
	{
		Action<HandActionContext> action = this.handStateChanged;
		Action<HandActionContext> action2;
		do
		{
			action2 = action;
			Action<HandActionContext> value = (Action<HandActionContext>)Delegate.Combine(action2, handler);
			action = Interlocked.CompareExchange(ref this.handStateChanged, value, action2);
		}
		while (action != action2);
	}

	[SpecialName]
	public void RemoveHandStateChanged(Action<HandActionContext> handler)
	{
		Action<HandActionContext> action = this.handStateChanged;
		Action<HandActionContext> action2;
		do
		{
			action2 = action;
			Action<HandActionContext> value = (Action<HandActionContext>)Delegate.Remove(action2, handler);
			action = Interlocked.CompareExchange(ref this.handStateChanged, value, action2);
		}
		while (action != action2);
	}

	public void ProcessFrame(PartialHandFrame frame, TableContext context)
	{
		// Face-up pocket cards are written into CurrentHand first, but are announced as
		// ShowedCardsLive actions only once the hand's action is completed and the room check
		// passes; ShowdownCardsSent then records that they went out.
		List<(int, string)> list = ExtractPocketCards(frame, context);
		if (list?.Count > 0 && context.CurrentHand.IsActionCompleted && RoomAttributeExtensions.HasPokerMasterAlternative(context.CurrentHand.Info.VariantInfo.Room))
		{
			context.CurrentHand.ShowdownCardsSent = true;
			this.handStateChanged?.Invoke(new HandActionContext(context.CurrentHand, list.Select((ValueTuple<int, string> x) => new ShowedCardsLive
			{
				SeatNmb = x.Item1,
				PoketCards = x.Item2
			}).Cast<ILiveAction>().ToList()));
		}
		// Frames with no active player are dropped unless they are result, pre-result or
		// pending-action frames, since those can still change the hand.
		if (!frame.Seats.HasActivePlayer() && frame.IsResultFrame != true && !frame.HasPendingAction() && frame.IsPreResultFrame != true)
		{
			context.Logger?.LogVerbose("Skipped because no active player and neither a result or preresult nor an allin state (HandStateScreenedBuilder)");
		}
		else if (context.ComparedBlockCount - frame.Seats.KnownInPlayFlagsCount() >= context.ComparedBlockCount / 2)
		{
			// Reached when unknown in-play flags are at least half of ComparedBlockCount (integer
			// division): with 9 seats and 4 known flags, 9 - 4 = 5 >= 4, so the frame is skipped;
			// with 6 known, 3 < 4 and it proceeds.
			context.Logger?.LogVerbose($"Skipped because too many unknown IsInPlayFlags ({frame.Seats.KnownInPlayFlagsCount()} flags known of {context.ComparedBlockCount})  ({"HandStateScreenedBuilder"})");
		}
		else
		{
			// Set whenever this call publishes a state, so the closing "flow not established"
			// message is logged only for frames that produced nothing.
			bool handStateEmitted = false;
			if (!context.UsesCurrentHand)
			{
				// A players-only hand is started or refreshed when there is none or the frame
				// carries another hand number, and only if the frame has a current seat.
				if ((context.PendingHand == null || !frame.MatchesHandNumber(context.PendingHand)) && frame.HasCurrentSeat())
				{
					// Captured before creation, so it is null for the very first players-only
					// state, which is then emitted without a player comparison.
					HandState previousPendingHand = context.PendingHand;
					if (context.PendingHand == null)
					{
						context.PendingHand = new HandState
						{
							TableHandle = context.TableHandle
						};
					}
					// Seats are copied from the frame only while they are not all known or fewer
					// than ComparedBlockCount players are seated, so a complete lineup is not
					// overwritten.
					if (!context.PendingHand.AreSeatsKnown() || context.PendingHand.Players.CountSeated() < context.ComparedBlockCount)
					{
						frame.ApplyToHandState(context.PendingHand);
					}
					// Needs a known table size plus either a full, known lineup or a frame whose
					// seat count equals the table size; an existing pending hand is re-emitted
					// only when HasDifferentPlayers reports a change.
					if (context.ComparedBlockCount > 0 && ((context.PendingHand.Players.CountSeated() == context.ComparedBlockCount && context.PendingHand.AreSeatsKnown()) || frame.Seats.SeatCount == context.ComparedBlockCount) && (previousPendingHand == null || context.PendingHand.HasDifferentPlayers(previousPendingHand.Players)))
					{
						// Generation counts published hand states and numbers their log entries.
						context.Generation++;
						context.Logger?.IncCounter("HandStates");
						context.Logger?.AddCheckpoint("Players only state has been built");
						context.Logger?.LogCustomContext(Level.Message, "Players Only State;" + (context.PendingHand.AreSeatsKnown() ? " Seats are known" : " Seats are unknown"), LogEntryType.Object, context.PendingHand?.Log(new InspectorViewerContext()));
						handStateEmitted = true;
						this.handStateChanged?.Invoke(new HandActionContext(context.PendingHand, null)
						{
							isReady = true
						});
					}
				}
				// A result frame closes the pending hand unless its showdown cards were already
				// sent; after that UpdateGameNumber no longer changes its number.
				if (context.PendingHand != null && !context.PendingHand.IsActionCompleted && !context.PendingHand.ShowdownCardsSent && frame.IsResultFrame == true)
				{
					context.Logger?.LogVerboseColored("PlayersOnlyHandState.IsActionCompleted is set to true since frame.IsResultFrame == true", Color.LightGreen);
					context.PendingHand.IsActionCompleted = true;
				}
			}
			// Phase switch: a preflop, non-result frame carrying the pending hand's number becomes
			// the first full HandState. This class only ever sets UsesCurrentHand to true, so here
			// the block cannot repeat.
			if (!context.UsesCurrentHand && frame.CurrentStreet == Streets.Preflop && context.PendingHand != null && frame.IsResultFrame != true && frame.IsPreResultFrame != true && frame.MatchesHandNumber(context.PendingHand))
			{
				HandState initialHand = frame.ToHandState();
				if (initialHand != null)
				{
					initialHand.TableHandle = context.TableHandle;
					context.UsesCurrentHand = true;
					context.Logger?.AddCheckpoint(Level.Message, "First hand has been built", $"hand #{initialHand.Info.GetGameNumber()}");
					context.Generation++;
					context.Logger?.IncCounter("HandStates");
					context.Logger?.LogColoredObj(Level.Message, $"Hand State #{context.Generation} (Initial)", initialHand, Color.SkyBlue);
					context.CurrentHand = initialHand;
					// The number stored here is what UpdateSeatPlayers and UpdateGameNumber later
					// compare against.
					context.CurrentGameNumber2(initialHand.Info.GetGameNumber());
					handStateEmitted = true;
					this.handStateChanged?.Invoke(new HandActionContext(initialHand, null));
				}
			}
			// Also runs in the call that just set UsesCurrentHand, so the first frame is
			// immediately diffed against the new hand.
			if (context.UsesCurrentHand)
			{
				// Null means the frame lacked a required flag; the cause is logged and no diff is
				// made.
				HandStacksizeState stacksizeState = TryExtractHandStacksizeState(frame, context, context.CurrentHand);
				if (stacksizeState != null)
				{
					context.ScreenedHands++;
					// TableEvents holds the last accepted snapshot; an identical one still counts
					// in ScreenedHands but is not diffed again.
					if (context.TableEvents != null && !context.TableEvents.IsDifferentFrom(stacksizeState))
					{
						context.Logger?.LogVerbose("Skipped because handStacksizeState has not been changed.");
					}
					else
					{
						context.TableEvents = stacksizeState;
						context.Counter++;
						context.Logger?.LogCustomContext(Level.Verbose, $"HandStacksizeState #{context.Counter} ({context.ScreenedHands})", LogEntryType.Object, stacksizeState.WriteTo(new InspectorViewerContext()));
						SeatStackContext difference = LiveHandStateDiff.CalculateStateDifference(context.CurrentHand, stacksizeState, frame, context);
						if (difference != null)
						{
							// Seats shown in play in a frame of the same game number mark their
							// players verified, which stops UpdateSeatPlayers from replacing those
							// identities.
							if (context.CurrentHand?.Info?.GetGameNumber() == frame.GameNumber && frame.GameNumber.HasValue && difference.stacksizeState != null)
							{
								MarkInPlaySeats(difference.stacksizeState, difference.currentHand ?? context.CurrentHand);
							}
							// The diffed current hand is published only when isFirstHand is set;
							// otherwise nothing goes out for it here.
							if (difference.currentHand != null && difference.isFirstHand)
							{
								context.Generation++;
								context.Logger?.IncCounter("HandStates");
								context.Logger?.LogCustomContext(Level.Verbose, $"HandState #{context.Generation}", LogEntryType.Object, difference.currentHand.Log(new InspectorViewerContext()));
								this.handStateChanged?.Invoke(new HandActionContext(difference.currentHand, difference.pendingActions));
							}
							// With isSettled, previousHand is the hand that now follows. Its
							// number becomes the context's number, and the same snapshot is diffed
							// against it so actions already visible in this frame travel with it.
							if (difference.isSettled && difference.previousHand != null)
							{
								context.Generation++;
								context.CurrentGameNumber2(difference.previousHand.Info.GetGameNumber());
								context.Logger?.AddCheckpoint(Level.Verbose, "New hand has been built", $"hand with gamenumber #{difference.previousHand.Info.GetGameNumber()}");
								context.Logger?.LogCustomContext(Level.Verbose, $"Next Hand State #{context.Generation}", LogEntryType.Object, difference.previousHand.Log(new InspectorViewerContext()));
								context.Logger?.IncCounter("HandStates");
								handStateEmitted = true;
								SeatStackContext nextDifference = LiveHandStateDiff.CalculateStateDifference(difference.previousHand, stacksizeState, frame, context);
								// The re-diffed hand is used only when it yields actions;
								// otherwise previousHand goes out with the first diff's actions.
								if (nextDifference?.currentHand != null && nextDifference.pendingActions?.Count > 0)
								{
									this.handStateChanged?.Invoke(new HandActionContext(nextDifference.currentHand, nextDifference.pendingActions));
									context.Logger?.LogColoredObjVerbose($"Hand State #{context.Generation} (New Hand + Actions)", nextDifference.currentHand, Color.SkyBlue);
								}
								else
								{
									this.handStateChanged?.Invoke(new HandActionContext(difference.previousHand, difference.pendingActions));
									context.Logger?.LogColoredObjVerbose($"Hand State #{context.Generation} (New Hand)", difference.previousHand, Color.SkyBlue);
								}
							}
						}
					}
				}
			}
			else if (!handStateEmitted)
			{
				context.Logger?.LogVerbose("Skipped because hands flow has not been established yet.");
			}
		}
		// Stored for every frame, including skipped ones, as the last frame seen.
		context.PlayerState = frame;
	}

	/// <summary>
	/// Verifies each in-play seat's player; seats without a matching player are ignored.
	/// </summary>
	private void MarkInPlaySeats(HandStacksizeState stacksizeState, HandState hand)
	{
		foreach (SeatStacksize item in stacksizeState.seats.InPlaySeats())
		{
			HandPlayer player = hand.Players.FindBySeat(item.SeatNumber);
			player?.SetVerified(true);
		}
	}

	public void ApplyPocketCards(PocketCardsMessage message, TableContext context)
	{
		// Card length must fit PendingFlag, which UpdateTableInfo copies from IsFourCardGame: 4
		// when false, 8 when true; with PendingFlag unknown every message is rejected.
		if (context.PendingFlag.HasValue && message.Cards?.Length == ((!context.PendingFlag.Value) ? 4 : 8))
		{
			if (context.CurrentHand?.Info.GetGameNumber() == message.GameNumber)
			{
				HandPlayer player = context.CurrentHand.Players.GetBySeat(message.SeatNumber);
				// Existing pockets are never overwritten, so a seat keeps the first cards it
				// received.
				if (player.HasPocketCards())
				{
					context.Logger?.LogVerbose($"Player on seat #{player.GetSeatNumber()} already has pockets");
					return;
				}
				player.PocketCards = message.Cards.TryParsePocketCards();
				// Only a hero-verified player's parsed cards are mirrored into LiveSeat, with a
				// log line when they differ from what the seat held.
				if (player.GetPlayerId().IsHeroVerified && player.PocketCards != null)
				{
					if (player.LiveSeat.PocketCards != player.PocketCards?.AbbreviationAhJs)
					{
						context.Logger?.LogVerboseColored($"Detected new pockets [{player.PocketCards?.AbbreviationAhJs}] for seat #{player.LiveSeat.GetSeatNumber()}", Color.AntiqueWhite);
					}
					player.LiveSeat.PocketCards = player.PocketCards?.AbbreviationAhJs;
				}
			}
			else
			{
				context.Logger?.LogVerbose($"Current hand state gamenumber is {context.CurrentHand?.Info.GetGameNumber()} but pockets for hand #{message.GameNumber}");
			}
		}
		else
		{
			context.Logger?.LogVerbose("Wrong pocket cards length");
		}
	}

	public void UpdateGameNumber(TimeRange message, TableContext context)
	{
		// A Begin of 0 is ignored.
		if (message.Begin != 0L)
		{
			// In the current-hand phase, only a hand still numbered 0 takes the number, and it is
			// republished with isFinal.
			if (context.UsesCurrentHand)
			{
				if (context.CurrentHand != null && context.CurrentHand.Info.GetGameNumber() == 0L)
				{
					context.CurrentHand.Info.SetGameNumber(message.Begin);
					context.CurrentGameNumber2(message.Begin);
					context.Logger?.LogVerbose($"Context gamenumber changed from zero to {message.Begin}");
					context.Logger?.LogColoredObjVerbose("Hand State", context.CurrentHand, Color.LightGreen);
					this.handStateChanged?.Invoke(new HandActionContext(context.CurrentHand, null)
					{
						isFinal = true
					});
				}
			}
			else if (context.PendingHand != null && (context.PendingHand.Info.GetGameNumber() == 0L || message.Begin - context.PendingHand.Info.GetGameNumber() == 1) && !context.PendingHand.GameNumberIncremented && !context.PendingHand.IsActionCompleted)
			{
				// Pending phase accepts a number when the hand has none or when it is exactly one
				// higher. From 1000, 1001 is taken and GameNumberIncremented blocks 1002. From 0,
				// 500 is taken without the flag, so 501 is still allowed once.
				long previousGameNumber = context.PendingHand.Info.GetGameNumber();
				context.PendingHand.Info.SetGameNumber(message.Begin);
				context.CurrentGameNumber2(message.Begin);
				if (previousGameNumber != 0L)
				{
					context.PendingHand.GameNumberIncremented = true;
				}
				context.Logger?.LogVerbose($"Context player's only state gamenumber changed from {previousGameNumber} to {message.Begin}");
				context.Logger?.LogColoredObjVerbose("Players only Hand State", context.PendingHand, Color.LightGreen);
			}
		}
	}

	public void UpdateTableInfo(TableChangedEventArgs e, TableContext context)
	{
		if (e == null)
		{
			throw new ArgumentNullException("e");
		}
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}
		// Only info with a known IsFourCardGame and nonzero TableSize counts; it always updates
		// PendingState, ComparedBlockCount and PendingFlag, even when the hand itself is left
		// alone.
		if (e.TableInfo.IsFourCardGame.HasValue && e.TableInfo.TableSize != 0)
		{
			// Read before PendingState is overwritten on the next line.
			bool isFirstTableInfo = context.PendingState == null;
			context.PendingState = e.TableInfo;
			context.ComparedBlockCount = e.TableInfo.TableSize;
			context.PendingFlag = e.TableInfo.IsFourCardGame;
			// A completed hand still takes the first table info ever received, but no later one.
			if (context.CurrentHand?.Info == null || (context.CurrentHand.IsActionCompleted && !isFirstTableInfo))
			{
				return;
			}
			TableSettings currentSettings = context.CurrentHand.Info.VariantInfo;
			if (currentSettings != null)
			{
				TableSettings newSettings = e.TableInfo.ToTableSettings();
				// Info for other blinds, game type or currency leaves the hand's settings
				// untouched; when the hand had no settings, they are set without this check.
				if (!currentSettings.Blinds.Equals(newSettings.Blinds) || currentSettings.GameType != newSettings.GameType || !currentSettings.Currency.Equals(newSettings.Currency))
				{
					return;
				}
			}
			context.CurrentHand.Info.VariantInfo = e.TableInfo.ToTableSettings();
			// The table info tells the stakes and game; who is locked out of the hand stays as dealt.
			context.CurrentHand.Info.VariantInfo.Rules = currentSettings?.Rules ?? context.CurrentHand.Info.VariantInfo.Rules;
			context.Logger?.LogVerboseColored("TableInfo has been updated and current hand state has been updated", Color.LightGreen);
		}
	}

	public void UpdateSeatPlayers(SeatsSet message, long gameNumber, TableContext context)
	{
		// A different game number is accepted only while the context number is still 0 and the
		// flow is in the players-only phase.
		if (gameNumber != context.CurrentGameNumber2())
		{
			if (context.CurrentGameNumber2() != 0)
			{
				return;
			}
			if (context.UsesCurrentHand)
			{
				return;
			}
		}
		// Updates whichever hand the current phase is building.
		HandState hand = (context.UsesCurrentHand ? context.CurrentHand : context.PendingHand);
		List<int> list = new List<int>();
		bool updated = false;
		if (hand != null)
		{
			foreach (HandPlayer player in hand.Players.Items)
			{
				PlayerEntry entry = message.GetEntryAtSeat(player.GetSeatNumber());
				if (entry == null)
				{
					continue;
				}
				PlayerId playerId = entry.GetPlayer().ToPlayerId();
				// An identity is replaced only on an unverified seat, when seating is unverified
				// or the message still lists the player, and when the stored id is missing or does
				// not match.
				if (!player.IsVerified() && (!player.IsSeatingVerified || message.ContainsPlayer(player.GetPlayerId())) && (player.GetPlayerId() == null || !player.GetPlayerId().Matches(playerId)))
				{
					updated = true;
					player.SetPlayerId(playerId);
					list.Add(player.GetSeatNumber());
				}
				// Also completes a partial identity: same numeric id with no nickname yet, or same
				// nickname with a Uuid of 0.
				if ((entry.NumericId.HasValue && player.GetPlayerId().Uuid == entry.NumericId && player.GetPlayerId().Nickname == null) || (entry.Nickname != null && player.GetPlayerId().Nickname == entry.Nickname && player.GetPlayerId().Uuid == 0L))
				{
					player.SetPlayerId(playerId);
					updated = true;
					list.Add(player.GetSeatNumber());
				}
			}
			if (!updated)
			{
				return;
			}
			context.Logger?.LogVerbose("Players at seat #" + list.AggregateToStr((int x) => x.ToString(), ",") + " in hand state has been updated");
			if (context.UsesCurrentHand)
			{
				context.Logger?.LogColoredObjVerbose("Hand State", hand, Color.LightGreen);
			}
			// hasSummary marks a seat-list update; isReady is true only for the players-only hand.
			this.handStateChanged?.Invoke(new HandActionContext(hand, null)
			{
				hasSummary = true,
				isReady = !context.UsesCurrentHand
			});
		}
	}

	public void VerifySeats(ActionBatch batch, TableContext context)
	{
		// Only meaningful once a current hand exists; earlier batches are ignored.
		if (!context.UsesCurrentHand || context.CurrentHand == null)
		{
			return;
		}
		List<int> list = new List<int>();
		foreach (PlayerEntry item in batch.Items.Where((PlayerEntry entry) => entry.SeatNumber.HasValue))
		{
			HandPlayer player = context.CurrentHand.Players.FindBySeat(item.SeatNumber.Value);
			// A seat is verified when its stored identity matches the batch entry and either
			// verification flag is still false.
			if (player != null && (!player.IsVerified() || !player.IsSeatingVerified) && player.GetPlayerId().Matches(item.GetPlayer().ToPlayerId()))
			{
				player.SetVerified(true);
				list.Add(player.GetSeatNumber());
			}
		}
		if (list.Count > 0)
		{
			context.Logger?.LogVerbose("Seats #" + list.AggregateToStr((int seat) => seat.ToString(), ", ") + " have been verified");
		}
	}

	/// <summary>
	/// Matches players by id rather than by seat, and sets only IsSeatingVerified.
	/// </summary>
	public void ApplyPlayersVerified(ZenreVex.HandScreening.PlayersVerifiedEventArgs e, TableContext context)
	{
		if (!context.UsesCurrentHand || context.CurrentHand == null)
		{
			return;
		}
		List<int> list = new List<int>();
		foreach (PlayerId playerIdInfo in e.VerifiedPlayers.PlayerIdInfos)
		{
			HandPlayer player = context.CurrentHand.Players.FindByPlayerId(playerIdInfo);
			if (player != null && !player.IsSeatingVerified)
			{
				player.IsSeatingVerified = true;
				list.Add(player.GetSeatNumber());
			}
		}
		if (list.Count <= 0)
		{
			return;
		}
		context.Logger?.LogVerbose("Seating at the table has been verified the seats #" + list.AggregateToStr((int seat) => seat.ToString(), ", "));
	}

	/// <summary>
	/// Only InvalidHandLiveDataException is turned into null; the InvalidOperationException for an
	/// unknown table size reaches ProcessFrame's caller.
	/// </summary>
	private HandStacksizeState TryExtractHandStacksizeState(PartialHandFrame frame, TableContext context, HandState hand)
	{
		try
		{
			return ExtractHandStacksizeState(frame, context, hand);
		}
		catch (InvalidHandLiveDataException ex)
		{
			context.Logger?.LogException("InvalidHandLiveDataException", ex);
			return null;
		}
	}

	private HandStacksizeState ExtractHandStacksizeState(PartialHandFrame frame, TableContext context, HandState hand)
	{
		if (context.ComparedBlockCount == 0)
		{
			throw new InvalidOperationException("TableSize can't be unknown at this stage");
		}
		HandStacksizeState state = new HandStacksizeState
		{
			board = frame.Board,
			hasBetDetails = frame.HasMinimumPlayers(),
			hasBoardCards = (frame.IsResultFrame ?? false)
		};
		// Indexed by seatNumber - 1, so seat numbers are expected in 1..ComparedBlockCount; seats
		// missing from the frame stay null.
		SeatStacksize[] array = new SeatStacksize[context.ComparedBlockCount];
		bool hasPendingAction = frame.HasPendingAction();
		foreach (CashTableParticipant item in frame.Seats.Participants.Where((CashTableParticipant participant) => participant.SeatNumber.HasValue))
		{
			int seatNumber = item.SeatNumber.Value;
			bool isInPlay;
			// In-play order: an opened seat is out, an explicit flag wins, a pending action falls
			// back to LooksInPlay, a result frame counts as out, and anything else rejects the
			// frame.
			if (item.IsSeatOpened == true)
			{
				isInPlay = false;
			}
			else if (item.IsInPlay.HasValue)
			{
				isInPlay = item.IsInPlay.Value;
			}
			else if (hasPendingAction)
			{
				isInPlay = item.LooksInPlay();
			}
			else if (frame.IsResultFrame == true)
			{
				isInPlay = false;
			}
			else
			{
				throw new InvalidHandLiveDataException(string.Format("IsInPlay can't be unknown at this stage for seat #{0} ({1})", seatNumber, "HandStateScreenedBuilder"));
			}
			// Activity is read only for in-play seats; an unknown value counts as inactive during
			// a pending action and otherwise rejects the frame.
			bool isActive = false;
			bool? flag;
			if (isInPlay)
			{
				flag = item.IsActive;
				bool val;
				if (!flag.HasValue)
				{
					if (!hasPendingAction)
					{
						throw new InvalidHandLiveDataException(string.Format("IsActive can't be unknown at this stage for seat #{0} ({1})", seatNumber, "HandStateScreenedBuilder"));
					}
					val = false;
				}
				else
				{
					val = flag.GetValueOrDefault();
				}
				isActive = val;
			}
			SeatStacksize seat = new SeatStacksize
			{
				SeatNumber = seatNumber,
				Stacksize = item.Stacksize,
				IsInPlay = isInPlay,
				IsActive = isActive,
				IsAllIn = (item.IsAllIn ?? false),
				BetSize = item.BetSize
			};
			// Checked after the in-play step, where a null IsSeatOpened counted as not opened;
			// every numbered seat must still carry it.
			flag = item.IsSeatOpened;
			if (!flag.HasValue)
			{
				throw new InvalidHandLiveDataException("Flag IsSeatOpened can't be null (HandStateScreenedBuilder.ExtractHandStacksizeState)");
			}
			seat.IsSeatOpened = flag.GetValueOrDefault();
			array[seatNumber - 1] = seat;
			if (hand != null)
			{
				HandPlayer player = hand.Players.FindBySeat(seatNumber);
				// In a result frame, a final stack already on the player replaces the frame's
				// value.
				if (player != null && player.HasFinalStacksize() && frame.IsResultFrame == true)
				{
					seat.Stacksize = player.Stacksize;
				}
			}
			// A missing stack on an occupied seat is only logged; the snapshot keeps the null.
			if (!seat.Stacksize.HasValue && !seat.IsSeatOpened)
			{
				context.Logger?.LogVerbose($"Player at seat #{item.SeatNumber} has unknown stacksize (frame is not skipped) ({"HandStateScreenedBuilder"}). ");
			}
		}
		state.seats = new SeatStacksizes(array);
		return state;
	}

	private List<(int SeatNumber, string PocketCards)> ExtractPocketCards(PartialHandFrame frame, TableContext context)
	{
		// Null means the frame is not for the current hand; ProcessFrame then sends nothing.
		if (context.CurrentHand == null || !frame.GameNumber.HasValue || frame.GameNumber != context.CurrentHand.Info.GetGameNumber())
		{
			return null;
		}
		// Stays null until a seat gets cards, which decides whether anything is logged.
		string text = null;
		List<(int, string)> list = new List<(int, string)>();
		// Candidates need a seat number, must look in play and have card info not marked face
		// down; a null IsFaceDown counts as face up.
		foreach (CashTableParticipant participant in frame.Seats.Participants.Where((CashTableParticipant p) => p.SeatNumber.HasValue && p.LooksInPlay() && p.CardsInfo != null && (!p.CardsInfo.IsFaceDown.HasValue || !p.CardsInfo.IsFaceDown.Value)))
		{
			IPocketCards pocketCards = participant.PocketCards.TryParsePocketCards();
			if (pocketCards == null)
			{
				continue;
			}
			HandPlayer player = context.CurrentHand.Players.FindBySeat(participant.SeatNumber.Value);
			// Seats that already have pockets are skipped, so each seat is reported at most once
			// per hand.
			if (player != null && !player.HasPocketCards())
			{
				player.PocketCards = pocketCards;
				list.Add((player.GetSeatNumber(), player.PocketCards.AbbreviationAhJs));
				text += $"Seat #{player.GetSeatNumber()} [{participant.PocketCards}]; ";
			}
		}
		if (text != null)
		{
			context.Logger?.LogVerboseColored("Extracted pocket cards: " + text, Color.LightGreen);
		}
		return list;
	}
}
