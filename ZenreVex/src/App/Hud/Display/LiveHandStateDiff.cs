/*
 * Works out which live actions (deals, player actions, a summary and a hand end) move a tracked
 * hand state forward to match a new stack-size snapshot and table frame, and collects them in a
 * SeatStackContext. CalculateStateDifference wraps FillStateDifference and turns two
 * low-importance exception types into either a null or a partly filled context.
 * FillStateDifference first checks whether the snapshot shows any change. It then either builds a
 * previous hand from the snapshot or marks winners, and finally keeps appending the next deal,
 * summary or inferred action to a cloned hand state until no further step can be derived. The
 * private helpers compute summary amounts and prune candidate actions against each seat's stack
 * delta and flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Common;
using dalbeRel;
using HandFrameBuilding;
using HandHistoryExport;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using ZenreVex.Poker;
using JalriVo;
using Gurock.SmartInspect;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
using Placeholders;
using MyPlayerCache = HandFrameBuilding.FrameSeat;

namespace App.Hud.Display
{
	/// <summary>
	/// Every member is static, so all working state travels in the SeatStackContext that is passed
	/// between the methods.
	/// </summary>
	public class LiveHandStateDiff
	{
		public static SeatStackContext CalculateStateDifference(HandState handStateLive, HandStacksizeState stacksizeState, PartialHandFrame handFrame, TableContext tableContext)
		{
			// The context is created here rather than inside FillStateDifference so that the catch
			// blocks can still read the flags set before an exception was thrown.
			SeatStackContext handStateDiff = new SeatStackContext();
			try
			{
				return FillStateDifference(handStateLive, stacksizeState, handFrame, tableContext, handStateDiff);
			}
			catch (UnknownStacksizeException ex)
			{
				tableContext.Logger?.LogException("UnknownStacksizeException (Low Importance)", ex);
				// A partial result is returned only when the hand was settled and a previous hand
				// was already built. For example, if StacksizeHandBuilder.Build succeeded and a
				// later step threw, the caller still gets previousHand; otherwise it gets null.
				if (handStateDiff.isSettled && handStateDiff.previousHand != null)
				{
					return handStateDiff;
				}

				return null;
			}
			catch (ZenreVex.ParseAndProcess.Helpers.InvalidHandLiveDataException ex2)
			{
				tableContext.Logger?.LogException("InvalidHandLiveDataException (Low Importance)", ex2);
				if (handStateDiff.isSettled && handStateDiff.previousHand != null)
				{
					return handStateDiff;
				}

				return null;
			}
		}

		public static SeatStackContext FillStateDifference(HandState handStateLive, HandStacksizeState stacksizeState, PartialHandFrame handFrame, TableContext tableContext, SeatStackContext handStateDiff)
		{
			// A null context is allowed, and a fresh one is used in that case. All four inputs are
			// stored first so that the private helpers can read them from the context alone.
			SeatStackContext handStateDifference = handStateDiff ?? new SeatStackContext();
			handStateDifference.handState = handStateLive;
			handStateDifference.stacksizeState = stacksizeState;
			handStateDifference.seatInfo = handFrame;
			handStateDifference.tableState = tableContext;
			try
			{
				// An unchanged snapshot, or one whose change cannot be judged because a stack size
				// is unknown, yields a context with no pending actions and no settled flag.
				if (!IsStacksizeStateChanged(handStateLive, stacksizeState))
				{
					tableContext.Logger?.LogVerbose("HandStacksizeState has not been changed based on the HandStacksizeState");
					return handStateDifference;
				}
			}
			catch (UnknownStacksizeException ex)
			{
				tableContext.Logger?.LogVerbose("Skipped because UnknownStacksizeException: " + ex.Message);
				return handStateDifference;
			}

			// A null IsPreResultFrame counts as not a pre-result frame. Unlike the other early
			// exits, this case returns null instead of the context.
			if (!stacksizeState.hasBoardCards && (!handFrame.IsPreResultFrame.HasValue || !handFrame.IsPreResultFrame.Value) && !handFrame.HasCurrentSeat())
			{
				tableContext.Logger?.LogMessage("Skipped because dealer is not found");
				return null;
			}

			// The hand is treated as settled when IsVeryDifferent holds or the frame reports an
			// unmatched all-in. The later steps then work from the last hand's stacks.
			handStateDifference.usesLastHandStacks = IsVeryDifferent(handStateLive, stacksizeState, handFrame) || handFrame.HasUnmatchedAllIn(handStateLive);
			handStateDifference.isSettled = handStateDifference.usesLastHandStacks;
			if (handStateDifference.isSettled)
			{
				// Only settled hands get a previousHand. In the other branch, the winner data is
				// written back into the live state, the frame and the snapshot instead.
				handStateDifference.previousHand = StacksizeHandBuilder.Build(stacksizeState, handFrame, handStateLive, tableContext);
			}
			else
			{
				// This branch mutates the caller's HandState, because the clone at the later step
				// has not been taken yet. Frame seats flagged as winners and the seat returned by
				// FindWinner are both recorded.
				handStateLive.WinnerSeats.AddRange(handFrame.Seats.Items.NotNull().Where((MyPlayerCache x) => x.SeatNumber.HasValue && x.Winner.GetValueOrDefault()).Select((MyPlayerCache x) => x.SeatNumber.Value));
				MyPlayerCache winningCache = handFrame.Seats.FindWinner();
				if (winningCache != null && winningCache.SeatNumber.HasValue)
				{
					handStateLive.WinnerSeats.Add(winningCache.SeatNumber.Value);
				}
				// Each recorded winner seat is marked as a winner on its frame seat and on its
				// snapshot seat, and both have the current-hand win flag set to false and the won
				// amount cleared. Seats missing from either side are skipped on that side.
				foreach (int winningSeats in handStateLive.WinnerSeats.Seats)
				{
					MyPlayerCache winner = handFrame.Seats.GetSeat(winningSeats);
					if (winner != null)
					{
						winner.Winner = new bool?(value: true);
						winner.IsWonInCurrentHand = new bool?(value: false);
						winner.AmountWon = null;
					}

					PlayerStacksizeStateInfo playerStacksizeState = stacksizeState.seats.FindBySeat(winningSeats);
					if (playerStacksizeState != null)
					{
						playerStacksizeState.IsWinner = true;
						playerStacksizeState.IsWonInCurrentHand = false;
						playerStacksizeState.AmountWon = null;
					}
				}
			}

			// This only logs; control continues, and the not-completed branch below returns early
			// for such hands.
			if (handStateLive.HandIsCompletedFromSession && !handStateDifference.isSettled)
			{
				tableContext.Logger?.LogVerbose("Current hand has been completed before the received state.");
			}

			try
			{
				// A completed hand produces actions only when it is settled, and then only a
				// HandEndLive. A completed hand that is not settled falls through and returns the
				// context with nothing pending.
				if (handStateLive.IsCompleted)
				{
					if (handStateDifference.isSettled)
					{
						handStateDifference.currentHand = handStateLive;
						handStateLive.HandIsCompletedFromSession = true;
						handStateDifference.isFirstHand = true;
						tableContext.Logger?.LogVerboseColored("HandStateLive", Color.LightGreen);
						handStateDifference.pendingActions.Add(new HandEndLive());
					}
				}
				else
				{
					if (handStateLive.HandIsCompletedFromSession)
					{
						return handStateDifference;
					}

					// From here on the local variable refers to the clone, so every Add inside the
					// loop changes the state stored as currentHand and leaves the caller's object
					// alone.
					handStateDifference.currentHand = (handStateLive = handStateLive.Clone(false));
					// Each pass either breaks, returns, throws, or adds one deal or action to the
					// clone. Those additions move IsStreetComplete and IsLastState forward, which
					// ends the loop.
					while (true)
					{
						if (handStateLive.IsStreetComplete())
						{
							// A complete street with an unchanged board is acceptable only while
							// the frame still has a pending action. Otherwise the data is
							// inconsistent and the exception goes to the outer catch.
							if (!IsBoardStateChanged(handStateLive, stacksizeState.board))
							{
								if (handFrame.HasPendingAction())
								{
									break;
								}

								throw new InvalidHandLiveDataException("Next state should contain board change  (HandStateStackSizeBuilder)");
							}

							Streets street2 = handStateLive.Street.NextStreet().Value;
							// The board string is expected to hold two characters per unit of the
							// next street's integer value. For example, if that value is 3, at
							// least 6 characters are needed and the first 6 are parsed.
							if (stacksizeState.board == null || stacksizeState.board.Length < (int)street2 * 2)
							{
								tableContext.Logger?.LogVerbose(string.Format("Board isn't full (Board.Length = {0}, street = {1})  ({2})", stacksizeState.board?.Length, street2, "HandStateStackSizeBuilder"));
								if (handStateDifference.usesLastHandStacks)
								{
									tableContext.Logger?.LogWarning("New state has been received but deal state of the previous has not been read (HandStateStackSizeBuilder)");
								}
								break;
							}

							DealLive dealLive = new DealLive
							{
								Street = street2,
								Board = Board.Parse(stacksizeState.board.Substring(0, (int)street2 * 2))
							};
							tableContext.Logger?.LogVerboseColored(dealLive.ToString(), Color.LightGreen);
							handStateDifference.pendingActions.Add(dealLive);
							handStateLive.Add(dealLive);
							handStateDifference.isFirstHand = true;
						}
						else
						{
							// At the last state a summary is attempted. The hand is then closed
							// here, or left open until a later snapshot arrives.
							if (handStateLive.IsLastState())
							{
								if (handStateLive.HandIsCompletedFromSession)
								{
									throw new InvalidHandLiveDataException("Can't complete a hand twice ({nameof(HandStateStackSizeBuilder)})");
								}

								// Without board cards, the summary is built only when the last
								// hand's stacks are in use. Otherwise the snapshot cannot yet show
								// the result.
								if (!stacksizeState.hasBoardCards && !handStateDifference.usesLastHandStacks)
								{
									tableContext.Logger?.LogVerbose("HandStacksizeState was NOT neither a result state nor a next hand state when end of the hand detected (HandStateStackSizeBuilder)");
									break;
								}
								SummaryLive summaryLive = null;
								try
								{
									summaryLive = GetSummaryActionLive(handStateDifference);
								}
								catch (UnknownStacksizeException ex3)
								{
									tableContext.Logger?.LogVerbose("UnknownStacksizeException: " + ex3.Message + ")");
									return handStateDifference;
								}

								if (summaryLive == null)
								{
									break;
								}

								// Summed won amounts must cancel out to within the ante. For
								// example, with an ante of 0.5 a sum of 0.3 passes and a sum of
								// -0.7 throws. Standard rooms whose rules have locked players skip
								// this check.
								double summaryLiveAmountWonSumm = summaryLive.SummaryPlayerInfos.Sum((SummaryPlayerInfoLive x) => x.AmountWon.GetValueOrDefault());
								if (!RoomAttributeExtensions.IsStandardRoom(handStateLive.Info.VariantInfo.Room) || !handStateLive.Info.VariantInfo.Rules.HasLockedPlayers())
								{
									if (!global::Common.DoubleExtensions.IsLessOrEqual(Math.Abs(summaryLiveAmountWonSumm), handStateLive.Info.VariantInfo.Blinds.Ante, 1E-05))
									{
										throw new InvalidHandDataException($"AmountWon sum should be zero but was {summaryLiveAmountWonSumm};\b{summaryLive}", null)
										{
											GameNumber = handStateLive.Info.GetGameNumber(),
											TableName = handStateLive.Info.VariantInfo.TableName
										};
									}
								}

								handStateDifference.isFirstHand = true;
								handStateLive.Add(summaryLive);
								tableContext.Logger?.LogVerboseColored(summaryLive.ToString(), Color.LightGreen);
								handStateDifference.pendingActions.Add(summaryLive);
								handStateLive.IsCompleted = true;
								// When the room has no alternative completion path, or no seated
								// player is still in the hand, a hand that is not
								// settled stays open after its summary. A HandEndLive is only sent
								// otherwise.
								if (!RoomAttributeExtensions.HasPokerMasterAlternative(handStateLive.Info.VariantInfo.Room) || !handStateLive.HandMemory.Players.Any((HandPlayer x) => x.IsInHand() && !x.GetStatus().IsSittingOut))
								{
									if (!handStateDifference.isSettled)
									{
										break;
									}
								}

								// This point is reached when the room has the alternative
								// completion path and a seated player is still in the hand, or
								// when the hand is settled.
								handStateLive.HandIsCompletedFromSession = true;
								handStateDifference.pendingActions.Add(new HandEndLive());
								break;
							}

							try
							{
								ActionResolver nextPossibleActionLive2 = GetNextPossibleActionLive(handStateDifference, out var seatWithState);
								// A resolver is turned into an action only when
								// IsSingleAlmostPoint holds for it. Otherwise derivation stops,
								// and a warning is logged if the seat's snapshot shows it
								// inactive.
								if (nextPossibleActionLive2 == null || !nextPossibleActionLive2.IsSingleAlmostPoint())
								{
									if (stacksizeState.HasActiveSeatInfo && seatWithState != null && !stacksizeState.IsSeatActive(seatWithState.GetSeatNmb()))
									{
										tableContext.Logger?.LogWarning($"Next possible action is undefined ({"HandStateStackSizeBuilder"}) for player at seat #{seatWithState?.GetSeatNmb()}");
									}
									break;
								}

								ActionLive actionLive = nextPossibleActionLive2.BuildActionLive();
								handStateLive.Add(actionLive);
								tableContext.Logger?.LogVerboseColored(actionLive.ToString(), Color.LightGreen);
								handStateDifference.pendingActions.Add(actionLive);
								handStateDifference.isFirstHand = true;
							}
							catch (UnknownStacksizeException ex2)
							{
								tableContext.Logger?.LogVerbose("UnknownStacksizeException: " + ex2.Message + ")");
								return handStateDifference;
							}
						}
					}
				}
			}
			catch (Exception ex4)
			{
				// Any other failure during derivation is logged and the context is returned as it
				// stands. Actions already queued in pendingActions are kept in both branches.
				tableContext.Logger?.LogException("in CalcHandStateDifference (low importance)", ex4);
				if (handStateDifference.isSettled)
				{
					return handStateDifference;
				}
			}

			return handStateDifference;
		}

		/// <summary>
		/// Builds one summary entry per hand player. Amounts are read directly from stack deltas
		/// when possible, and HandHelper.CalcAmountWon takes over as soon as any result is
		/// uncertain.
		/// </summary>
		private static SummaryLive GetSummaryActionLive(SeatStackContext handStateDiff)
		{
			SummaryLive summaryLive = new SummaryLive();
			bool hasNoCertainResult = false;
			// On the final street with board cards in the snapshot, the direct stack arithmetic is
			// not used at all.
			if (handStateDiff.stacksizeState.hasBoardCards && handStateDiff.currentHand.IsFinalStreet())
			{
				hasNoCertainResult = true;
			}

			foreach (HandPlayer pPlayer in handStateDiff.currentHand.HandMemory.Players)
			{
				SummaryPlayerInfoLive summaryPlayerInfo = new SummaryPlayerInfoLive
				{
					SeatNmb = pPlayer.GetSeatNmb(),
					ShownCards = pPlayer.PocketCards?.AbbreviationAhJs
				};
				// Once a seat whose stack is not known is met, the flag is set, and that player
				// and all later players in the loop get no direct amounts. The calculator then
				// overwrites the results.
				if (!hasNoCertainResult && (handStateDiff.usesLastHandStacks || handStateDiff.stacksizeState.hasBoardCards))
				{
					if (handStateDiff.stacksizeState.CanSeatAct(pPlayer.GetSeatNmb()))
					{
						if (pPlayer.IsFold())
						{
							summaryPlayerInfo.AmountWon = -handStateDiff.currentHand.GetMyContribution(pPlayer.GetSeatNmb());
							summaryPlayerInfo.PotWon = 0;
						}
						else
						{
							// For example, a start stack of 100, a stack delta of 60 and a current
							// bet of 10 give AmountWon 30. With a contribution of 40, PotWon is
							// then 70.
							summaryPlayerInfo.AmountWon = pPlayer.StartStacksize - handStateDiff.GetStackDelta(pPlayer.GetSeatNmb()) - pPlayer.Bets.CurrentBetInHand;
							summaryPlayerInfo.PotWon = summaryPlayerInfo.AmountWon + handStateDiff.currentHand.GetMyContribution(pPlayer.GetSeatNmb());
						}
					}
					else
					{
						hasNoCertainResult = true;
					}
				}

				// IsWinner depends only on a positive AmountWon within 1E-06, so a missing amount
				// counts as zero and is not a win.
				summaryPlayerInfo.IsWinner = summaryPlayerInfo.AmountWon.GetValueOrDefault().IsGreaterZero(1E-06);
				summaryLive.SummaryPlayerInfos.Add(summaryPlayerInfo);
			}

			if (hasNoCertainResult)
			{
				handStateDiff.tableState.Logger?.LogVerbose("Performing won amount calculation...");
				// A null calculator result is treated as fatal for the summary and surfaces
				// through FillStateDifference's outer catch.
				AmountWonCalcResult amountWonCalcResult = HandHelper.CalcAmountWon(AmountWonCalcPars.FromHandStateLive(handStateDiff.currentHand));
				if (amountWonCalcResult == null)
				{
					throw new InvalidHandDataException("Failed to calculate won amounts", null);
				}

				foreach (AmountWonCalcPlayerResult playerResult in amountWonCalcResult.PlayerResults)
				{
					SummaryPlayerInfoLive summaryPlayerInfoLive = summaryLive.FindPlayerInfo(playerResult.SeatNmb);
					summaryPlayerInfoLive.AmountWon = playerResult.AmountWonInHand;
					summaryPlayerInfoLive.PotWon = playerResult.PotWon;
					summaryPlayerInfoLive.IsWinner = summaryPlayerInfoLive.AmountWon.GetValueOrDefault().IsGreaterZero(1E-06);
				}
			}

			return summaryLive;
		}

		/// <summary>
		/// Returns true only when the snapshot has a hero, the hero's seat differs from the seat
		/// recorded in the hand info, and the frame's hole cards match the hand state. A missing
		/// hero returns false.
		/// </summary>
		private static bool IsVeryDifferent(HandState handState, HandStacksizeState stacksizeState, PartialHandFrame handFrame)
		{
			if (handState == null)
			{
				throw new ArgumentNullException("handState");
			}

			if (stacksizeState == null)
			{
				throw new ArgumentNullException("stacksizeState");
			}

			PlayerStacksizeStateInfo heroStacksizeState = stacksizeState.seats.FindHero();
			if (heroStacksizeState == null)
			{
				return false;
			}

			if (handState.Info.GetMySeatNumber() == heroStacksizeState.SeatNmb)
			{
				return false;
			}
			return handFrame.HasMatchingHoleCards(handState);
		}

		/// <summary>
		/// Finds the seat returned by FindSeatWithStateFalse and asks the hand state for its
		/// candidate actions. It then prunes them with one of two rule sets, depending on whether
		/// the snapshot can be read as history for that seat.
		/// </summary>
		private static ActionResolver GetNextPossibleActionLive(SeatStackContext handDiff, out HandPlayer seatWithState)
		{
			if (handDiff.currentHand == null)
			{
				throw new ArgumentException("handStateDiff.NewState can't be null");
			}

			if (handDiff.stacksizeState == null)
			{
				throw new ArgumentException("handStateDiff.HandStacksizeState can't be null");
			}

			HandState handStateLive = handDiff.currentHand;
			seatWithState = handStateLive.HandMemory.FindSeatWithStateFalse();
			if (seatWithState != null)
			{
				// Without a known stack, board cards or an all-in flag for the seat, nothing can
				// be inferred, so null is returned.
				if (!handDiff.stacksizeState.CanSeatAct(seatWithState.GetSeatNmb()) && !handDiff.stacksizeState.hasBoardCards && !handDiff.stacksizeState.IsSeatAllIn(seatWithState.GetSeatNmb()))
				{
					handDiff.tableState.Logger?.LogVerbose(string.Format("Failed to FindNextPossibleActions because the stack size of the player on the seat #{0} isn't known ({1})", seatWithState.GetSeatNmb(), "HandStateStackSizeBuilder"));
					return null;
				}

				// In this branch the seat is still active on the same street and the last hand's
				// stacks are not in use. An action is inferred only when IsOpponentCanBeCorrected
				// allows it.
				if (!handDiff.usesLastHandStacks && handDiff.stacksizeState.IsSeatActive(seatWithState.GetSeatNmb()) && !handDiff.stacksizeState.IsDifferentStreet(handStateLive))
				{
					if (!IsOpponentCanBeCorrected(seatWithState, handDiff))
					{
						return null;
					}
					ActionResolver nextPossibleActions = handStateLive.FindNextPossibleActions(seatWithState);
					CorrectNextPossibleActionsNoHistory(nextPossibleActions, handDiff);
					return nextPossibleActions;
				}

				// In every other case the seat's move is treated as already made, and
				// ValidLastActionPossibility decides among the candidates.
				ActionResolver nextPossibleActions2 = handStateLive.FindNextPossibleActions(seatWithState);
				CorrectActionsWhenHasHistory(nextPossibleActions2, handDiff);
				return nextPossibleActions2;
			}

			return null;
		}

		private static void CorrectActionsWhenHasHistory(ActionResolver possibleActions, SeatStackContext handDiff)
		{
			// The loop iterates over a copy because RemoveAction changes the Actions collection
			// during the loop.
			foreach (ActionPossible pAction2 in possibleActions.Actions.ToList())
			{
				if (!ValidLastActionPossibility(pAction2, handDiff))
				{
					possibleActions.RemoveAction(pAction2);
				}
			}

			// Special case on the river: exactly a fold and a check remain. The showdown flags on
			// the frame then decide which of the two is dropped.
			if (possibleActions.Actions.Count == 2 && possibleActions.Actions.Any((ActionPossible p) => p.ActionType == ActionTypes.Fold) && possibleActions.Actions.Any((ActionPossible p) => p.ActionType == ActionTypes.Check) && handDiff.currentHand.Street == Streets.River)
			{
				ActionPossible check = possibleActions.Actions.First((ActionPossible x) => x.ActionType == ActionTypes.Check);
				MyPlayerCache checkSeat = handDiff.seatInfo.Seats.GetSeat(check.Player.GetSeatNmb());
				ActionPossible fold = possibleActions.Actions.First((ActionPossible x) => x.ActionType == ActionTypes.Fold);
				MyPlayerCache foldSeat = handDiff.seatInfo.Seats.GetSeat(fold.Player.GetSeatNmb());
				if (check.Player.GetSeatNmb() == fold.Player.GetSeatNmb())
				{
					// This applies only when both candidates belong to one player and every other
					// player already has a BetAmount.
					if (handDiff.currentHand.HandMemory.GetPlayers().Where((HandPlayer p) => p.GetSeatNmb() != fold.Player.GetSeatNmb()).All((HandPlayer p) => p.BetAmount.HasValue))
					{
						int seatNmb = check.Player.GetSeatNmb();
						// When the frame shows the folding seat's cards at showdown, fold is
						// dropped only if another seat is still in the hand. Otherwise fold is
						// dropped when the seat shows down, is still in the hand, or lost chips by
						// the snapshot delta.
						if (foldSeat.Cards.IsShowdown.GetValueOrDefault())
						{
							if (handDiff.currentHand.HandMemory.GetPlayers().Any((HandPlayer p) => p.GetSeatNmb() != seatNmb && p.IsInHand()))
							{
								possibleActions.RemoveAction(fold);
							}
						}
						else if (foldSeat.IsShowdown() || handDiff.currentHand.HandMemory.GetPlayerBySeatNmb(seatNmb).IsInHand() || (foldSeat.SeatNumber.HasValue && !handDiff.usesLastHandStacks && handDiff.stacksizeState.GetStacksizeDelta(foldSeat.SeatNumber.Value, handDiff.currentHand).IsLessZero(1E-05)))
						{
							possibleActions.RemoveAction(fold);
						}

						// Check is handled in the mirror-image way to fold. Note that both
						// branches can fire, which leaves the resolver with no actions.
						bool? isCheckSeatShown = checkSeat.Cards?.IsShowdown;
						if (isCheckSeatShown.GetValueOrDefault())
						{
							if (handDiff.currentHand.HandMemory.GetPlayers().Any((HandPlayer p) => p.GetSeatNmb() != seatNmb && p.IsInHand()))
							{
								possibleActions.RemoveAction(check);
							}
						}
						else if (!checkSeat.IsShowdown() && !handDiff.currentHand.HandMemory.GetPlayerBySeatNmb(seatNmb).IsInHand())
						{
							possibleActions.RemoveAction(check);
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies ValidActionPossibilityNoHistory to each candidate and removes those it rejects;
		/// a copy is iterated for the same reason as above.
		/// </summary>
		private static void CorrectNextPossibleActionsNoHistory(ActionResolver possibleActions, SeatStackContext handDiff)
		{
			foreach (ActionPossible pAction2 in possibleActions.Actions.ToList())
			{
				if (!ValidActionPossibilityNoHistory(pAction2, handDiff))
				{
					possibleActions.RemoveAction(pAction2);
				}
			}
		}

		/// <summary>
		/// Validates a candidate against the seat's stack delta when the seat has not acted yet.
		/// Its amount ranges are clipped in place as a side effect.
		/// </summary>
		private static bool ValidActionPossibilityNoHistory(ActionPossible pAction, SeatStackContext handDiff)
		{
			HandStacksizeState state = handDiff.stacksizeState;
			int seatNmb = pAction.Player.GetSeatNmb();
			if (pAction.ActionType == ActionTypes.Fold && state.IsSeatActive(seatNmb))
			{
				return false;
			}

			double stackSize = handDiff.GetStackDelta(seatNmb);
			if (pAction.ActionType == ActionTypes.Check && stackSize.IsGreaterZero(1E-06))
			{
				return false;
			}

			// The bet's lower bound is raised to the delta, and the bet-amount range is shifted by
			// the same gap. For example, a range of [2,10] with a delta of 4 gets Left 4 and
			// AmountOfBet Left plus 2.
			if (pAction.ActionType == ActionTypes.Bet && pAction.AmountPossibleRange.Left.IsLess(stackSize, 1E-05))
			{
				double left = pAction.AmountPossibleRange.Left;
				pAction.AmountPossibleRange.Left = stackSize;
				pAction.AmountOfBetPossibleRange.Left -= left - pAction.AmountPossibleRange.Left;
			}

			if (pAction.AmountPossibleRange.Left.IsGreater(stackSize, 1E-05))
			{
				return false;
			}

			// An upper bound above the delta is clamped to it, and the bet-amount upper bound
			// drops by the same amount. For example, 10 becomes 4, and the bet-amount bound loses
			// 6.
			if (pAction.AmountPossibleRange.Right.IsGreater(stackSize, 1E-05))
			{
				double right = pAction.AmountPossibleRange.Right;
				pAction.AmountPossibleRange.Right = stackSize;
				pAction.AmountOfBetPossibleRange.Right -= right - pAction.AmountPossibleRange.Right;
			}

			if (pAction.CorrectedByOppAction)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Allows inference only heads-up, and only when the first non-folded player other than the
		/// acting seat has a positive stack delta.
		/// </summary>
		private static bool IsOpponentCanBeCorrected(HandPlayer playerCache, SeatStackContext handDiff)
		{
			if (handDiff.currentHand.HandMemory.PlayersCount() != 2)
			{
				return false;
			}

			HandPlayer playerCache2 = handDiff.currentHand.HandMemory.Players.Where((HandPlayer x) => !x.IsFold()).NotEqual(playerCache).First();
			if (handDiff.GetStackDelta(playerCache2.GetSeatNmb()).IsGreaterZero(1E-06))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Validates a candidate as the move already made, using the snapshot. Raise and bet ranges
		/// are narrowed to the exact delta on success.
		/// </summary>
		private static bool ValidLastActionPossibility(ActionPossible pAction, SeatStackContext handDiff)
		{
			HandStacksizeState state = handDiff.stacksizeState;
			HandState newState = handDiff.currentHand;
			int seatNmb = pAction.Player.GetSeatNmb();
			// A seat that is still active on the same street has not acted yet by this reading,
			// unless the last hand's stacks are in use.
			if (state.IsSeatActive(seatNmb) && !state.IsDifferentStreet(newState) && !handDiff.usesLastHandStacks)
			{
				return false;
			}
			if (pAction.ActionType == ActionTypes.Fold)
			{
				// Fold is rejected only when the frame explicitly says the seat is not folded. A
				// missing seat or an unknown value lets it through.
				bool? isFolded = handDiff.seatInfo.Seats.GetSeat(seatNmb)?.IsFolded;
				if (isFolded == false)
				{
					return false;
				}
			}

			if (pAction.ActionType != ActionTypes.Fold && handDiff.stacksizeState.IsSeatAllIn(seatNmb))
			{
				return false;
			}

			// When the stack is unknown, the candidate is valid only as a zero-minimum action, and
			// as a fold if the seat is all-in. Reaching here without board cards or an all-in flag
			// throws.
			if (!state.CanSeatAct(seatNmb))
			{
				bool isAllInForRest = state.IsSeatAllIn(seatNmb);
				if (!state.hasBoardCards && !isAllInForRest)
				{
					throw new InvalidOperationException($"Stacksize for seat #{seatNmb} should be known at this stage {"HandStateStackSizeBuilder"}.{"IsActionPossibleOrShrink"}");
				}

				if (pAction.AmountPossibleRange.Left.IsGreaterZero(1E-06))
				{
					return false;
				}

				if (isAllInForRest && pAction.ActionType != ActionTypes.Fold)
				{
					return false;
				}
			}
			else
			{
				double stackSize = handDiff.GetStackDelta(seatNmb);
				// A negative delta with board cards means chips came back to the seat, so only
				// actions that can end a hand as the winner stay possible.
				if (state.hasBoardCards && stackSize.IsLessZero(1E-05))
				{
					return pAction.ActionType.CanBeLastWinningActionInHand();
				}
				// The delta must lie within the candidate's amount range, within 1E-05, before the
				// range is narrowed further.
				if (!pAction.AmountPossibleRange.Contains(stackSize, 1E-05))
				{
					return false;
				}
				if (pAction.AmountPossibleRange.Left.IsGreaterZero(1E-06))
				{
					if (stackSize < pAction.AmountPossibleRange.Left)
					{
						return false;
					}
					double right = pAction.AmountPossibleRange.Right;
					// The bet-amount upper bound moves down by the same amount that the amount
					// upper bound loses.
					pAction.AmountPossibleRange.Right = Math.Min(pAction.AmountPossibleRange.Right, stackSize);
					pAction.AmountOfBetPossibleRange.Right -= right - pAction.AmountPossibleRange.Right;
				}

				if (pAction.ActionType == ActionTypes.Raise)
				{
					if (pAction.AmountPossibleRange.Left.IsGreater(pAction.AmountPossibleRange.Right, 1E-05))
					{
						return false;
					}
					// A surviving raise is pinned to the exact delta, and the bet amount becomes
					// the call amount plus the delta. For example, a call of 5 with a delta of 20
					// gives [25,25].
					pAction.AmountPossibleRange = new Range(stackSize, stackSize);
					double requiredCallAmount = newState.HandMemory.GetPlayerBySeatNmb(seatNmb).NeedCallAmount;
					pAction.AmountOfBetPossibleRange = new Range(requiredCallAmount + stackSize, requiredCallAmount + stackSize);
				}

				if (pAction.ActionType == ActionTypes.Bet)
				{
					if (pAction.AmountPossibleRange.Left.IsGreater(pAction.AmountPossibleRange.Right, 1E-05))
					{
						return false;
					}
					pAction.AmountPossibleRange = new Range(stackSize, stackSize);
					pAction.AmountOfBetPossibleRange = new Range(stackSize, stackSize);
				}

				// The seat flag is used only when the current stacks are in use. Check needs the
				// flag (or board cards), and fold is ruled out by the flag.
				if (!handDiff.usesLastHandStacks)
				{
					if (pAction.ActionType == ActionTypes.Check && !state.HasSeatFlag(seatNmb) && !state.hasBoardCards)
					{
						return false;
					}

					if (pAction.ActionType == ActionTypes.Fold && state.HasSeatFlag(seatNmb))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// A null board and a null abbreviation compare equal here, so an empty state against a
		/// snapshot with no board counts as unchanged.
		/// </summary>
		private static bool IsBoardStateChanged(HandState handStateLive, string board)
		{
			return handStateLive.Community?.Board?.Abbreviation != board;
		}

		/// <summary>
		/// Returns true on the first sign that the snapshot differs from the live hand. The cheap
		/// board comparison runs first, then per-seat checks, then the seat due to act.
		/// </summary>
		private static bool IsStacksizeStateChanged(HandState handStateLive, HandStacksizeState stacksizeState)
		{
			if (handStateLive.Community?.Board?.Abbreviation != stacksizeState.board)
			{
				return true;
			}

			// Board cards in the snapshot while the live hand is still open always count as a
			// change.
			if (!handStateLive.IsCompleted && stacksizeState.hasBoardCards)
			{
				return true;
			}

			if (stacksizeState.HasUnsettledStacks(handStateLive))
			{
				return true;
			}

			// A seat with state in the snapshot but folded in the live hand means the snapshot has
			// moved on.
			foreach (PlayerStacksizeStateInfo playerState in stacksizeState.seats.GetPlayersWithState())
			{
				if (handStateLive.HandMemory.HasFolded(playerState.SeatNmb))
				{
					return true;
				}
			}

			// A seat without state in the snapshot but still live in the hand also counts as a
			// change; seats absent from the hand are ignored.
			foreach (PlayerStacksizeStateInfo playerState2 in stacksizeState.seats.GetPlayersWithoutState())
			{
				HandPlayer playerCache = handStateLive.HandMemory.FindPlayerBySeatNmb(playerState2.SeatNmb);
				if (playerCache != null && !playerCache.IsFold())
				{
					return true;
				}
			}

			int? seatNmbAction = handStateLive.HandMemory.FindSeatWithStateFalse()?.GetSeatNmb();
			int? seatNmbAction2 = stacksizeState.seats.GetPlayerWithoutStateForHand()?.SeatNmb;
			// Both the value and its presence are compared. For example, seat 3 against null
			// differs by value, and seat 0 against null differs only by HasValue.
			if (seatNmbAction.GetValueOrDefault() != seatNmbAction2.GetValueOrDefault() || seatNmbAction.HasValue != seatNmbAction2.HasValue)
			{
				return true;
			}

			return false;
		}
	}
}
