/*
 * Settles the action type of every player frame in a hand frame. It weighs each frame's
 * stage-based live action and invested amount against the HandState action sequence. A first pass
 * over all sequence entries decides between bet and raise, check, call or no action. A second pass
 * over the current street's entries fills any frame left uncertain from the sequence itself.
 * HasUnansweredOpponentBet supports both the bet-or-raise choice and the initial-frame choice.
 */
using ActionFiltering;
using Common;
using dalbeRel;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using HandHistoryExport;
using System;
using System.Linq;

namespace ZenreVex.PokerMaster
{
	public class PokerMasterHandFrameActionHelper
	{
		public static void FillActionTypes(HandFrame handFrame, HandState handState)
		{
			if (handFrame == null)
			{
				throw new ArgumentNullException(nameof(handFrame));
			}

			if (handState == null)
			{
				throw new ArgumentNullException(nameof(handState));
			}

			// True when the frame's street differs from the sequence's street, meaning the frame
			// opens a street the sequence hasn't reached yet. In that case the sequence's face
			// types are not used to settle the action.
			var isInitialFrame = handFrame.State.Street != handState.Street;

			foreach (var action in handState.ActionSequence.GetAll())
			{
                // GetPlayerFrame is used here without a null check. The second loop instead uses
                // FindPlayerFrame and skips entries with no frame.
                var frame = handFrame.GetPlayerFrame(action.Player.PlayerInfoCommon.Nick);
                // A player yet to act, or to act again after a bet or raise, whose frame names his
                // action keeps it.
                if (!action.HasActed && frame.LiveActionType.IsKnown()) continue;
                // The live action says bet or raise but not which one.
                if (frame.LiveActionType.IsUncertainBetOrRaise)
				{
					if (handFrame.State.Street == Streets.Preflop)
					{
						throw new InvalidHandLiveDataException("Uncertain action between bet or raise is not possible on preflop");
					}

					// On the same street with a known faced action, a sequence amount equal to the
					// invested amount keeps the faced action, and anything else is a raise. For
					// example, 20 against 20 gives the face type, and 20 against 60 gives Raise.
					if (!isInitialFrame && action.FaceType.HasValue)
					{
						frame.SetActionType(DoubleExtensions.IsAlmostEqual(action.Amount, frame.InvestedAmount, 1e-06) ? action.FaceType : ActionTypes.Raise);
					}
					else
					{
						// The action is a raise when the state and frame share a street and any
						// current sequence entry has a positive amount, or when an opponent has a
						// bet with no face type. Otherwise it is a bet.
						frame.SetActionType((Equals(handState.Street, handFrame.State.Street) && handState.ActionSequence.GetCurrent().Any(m => DoubleExtensions.IsGreaterZero(m.Amount, 1e-06))) ||
						                    HasUnansweredOpponentBet(handState, handFrame, action, frame)
							? ActionTypes.Raise
							: ActionTypes.Bet);
					}
				}
				else if (!frame.LiveActionType.IsCertain)
				{
					if (isInitialFrame)
					{
						// In a street-opening frame, nothing invested means no action yet.
						if (frame.InvestedAmount.IsAlmostZero(1e-05))
						{
							frame.SetActionType(null);
						}
						else
						{
							frame.SetActionType(HasUnansweredOpponentBet(handState, handFrame, action, frame)
								? ActionTypes.Raise
								: ActionTypes.Bet);
						}
					}
					else if (DoubleExtensions.IsAlmostEqual(frame.InvestedAmount, action.Amount, 1e-06))
					{
						// When the invested amount matches the sequence, preflop or a known faced
						// action settles it. Postflop with no face type, the action is a check
						// when some player acting on this street shows a positive investment, and
						// no action otherwise.
						if (action.FaceType.HasValue || handFrame.State.Street == Streets.Preflop)
						{
							frame.SetActionType(action.FaceType);
						}
						else
						{
                            var all = handState.ActionSequence.GetStreet(action.Player).Select(m => handFrame.GetPlayerFrame(m.Player.GetNick())).ToArray();
                            frame.SetActionType(all.Any(m => m.InvestedAmount.IsGreaterZero(1e-06)) ? ActionTypes.Check : (ActionTypes?)null);
						}
					}
					else if (handState.Street == Streets.Preflop)
					{
						var blinds = handFrame.HandInfo.VariantInfo.Blinds;
						// Preflop with a changed amount, an investment of exactly the big blind by
						// someone other than the big blind is a call, and anything else is a
						// raise. For example, with a big blind of 2, a non-big-blind player at 2
						// calls and at 6 raises. The big blind himself at 2 counts as a raise.
						if (DoubleExtensions.IsAlmostEqual(frame.InvestedAmount, blinds.GetBigBlindAmount(), 1e-06) && !frame.Info.HasId(blinds.GetBigBlindId()))
						{
							frame.SetActionType(ActionTypes.Call);
						}
						else
						{
							frame.SetActionType(ActionTypes.Raise);
						}
					}
					else
					{
						// Postflop with a changed amount, the action is a raise if any opponent in
						// the sequence has put in chips, and a bet otherwise.
						frame.SetActionType(handState.ActionSequence.GetOpponentsActions(action.Player).Any(m => DoubleExtensions.IsGreaterZero(m.Amount, 1e-06))
							? ActionTypes.Raise
							: ActionTypes.Bet);
					}
				}

				// Any still uncertain action falls back to the live value, and if that is empty,
				// to the sequence action marked certain; a frame opening a new street takes no
				// earlier street's action but a fold.
				if (frame.ActionType.IsUncertainBetOrRaise)
				{
					frame.ApplyActionType(frame.GetLiveActionValue());
				}
				else if (!frame.ActionType.IsCertain)
				{
					var liveActionType = frame.GetLiveActionValue();
					if (liveActionType.HasValue)
					{
						frame.ApplyActionType(frame.GetLiveActionValue());
					}
					else
					{
						frame.ActionType = new PlayerFrameActionType(isInitialFrame && action.IsInHand() ? null : action.ActionType, true);
					}
				}
			}

			// Frames still uncertain after the first pass take the sequence's action type, and
			// their live value takes its face type. Both are marked certain.
			foreach (var action in handState.ActionSequence.GetCurrent())
			{
				var frame = handFrame.FindPlayerFrame(action.Player.PlayerInfoCommon.Nick);
				if (frame == null) continue;

				if (frame.ActionType.IsUncertainBetOrRaise || !frame.ActionType.IsCertain)
				{
					frame.ActionType = new PlayerFrameActionType(action.ActionType, true);
				}

				if (frame.LiveActionType.IsUncertainBetOrRaise || !frame.LiveActionType.IsCertain)
				{
					frame.LiveActionType = new PlayerFrameActionType(action.FaceType, true);
				}
			}
		}

		/// <summary>
		/// True when some other player's frame shows chips invested while that player's sequence
		/// entry has no face type. The player's own frame is skipped by reference.
		/// </summary>
		private static bool HasUnansweredOpponentBet(HandState handState, HandFrame handFrame, HandPlayer action, PlayerFrame playerFrame)
		{
			foreach (var opponentAction in handState.ActionSequence.GetOpponentsActions(action.Player))
			{
				var opponentFrame = handFrame.GetPlayerFrame(opponentAction.Player.PlayerInfoCommon.Nick);
				if (opponentFrame != playerFrame && opponentFrame.InvestedAmount.IsGreaterZero(1e-06) && !opponentAction.FaceType.HasValue)
				{
					return true;
				}
			}

			return false;
		}
	}
}
