/*
 * Detects that another player has taken a seat in the current hand by matching seat stacks in
 * state packets against the hand's players. When a match is found the seat is rewritten and the
 * change is announced through PlayerUpdated and the table context. Every state packet is stored
 * per game number so that players with recorded zero-stack states can be skipped. The stored
 * states for a game are removed when the completed hand reaches the handler registered in the
 * constructor.
 */
using System;
using System.Drawing;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Common;
using ZenreVex.HandScreening;
using ZenreVex.Poker;
using HandHistoryExport;
using Placeholders;

namespace ZenreVex.HandScreening
{
	/// <summary>
	/// Carries the seat, the game number and the player ids before and after a change.
	/// </summary>
	public class HandScreeningPlayerUpdatedEventArgs
	{
		public int SeatNmb;
		public long GameNumber;
		public PlayerId NewPlayerIdInfo;
		public PlayerId PrevPlayerIdInfo;
	}
}

namespace HandFrameBuilding
{
	public class SeatPlayerTracker
	{
		private readonly TableContext _tableCtx;
		/// <summary>
		/// Keeps received state packets grouped by game number.
		/// </summary>
		private readonly StatesStore _zeroStacksizeController = new StatesStore();

		public SeatPlayerTracker(TableContext tableCtx)
		{
			_tableCtx = tableCtx;
			// The handler stays registered on the context for the tracker's lifetime.
			tableCtx.AddGameNumberHandler(RaiseNewPlayerAtSeatNoted);
		}

		public Action<HandScreeningPlayerUpdatedEventArgs> PlayerUpdated;

		/// <summary>
		/// How far a seat's stack in the hand may be from the stack a dump shows for the new player.
		/// </summary>
		public double StackSizeTolerance;

		public void HandleStatePacket(TableStatePacket statePacket)
		{
			HandState handState = _tableCtx.CurrentHand;
			if (handState == null)
				return;

			// Matching runs only for a non-zero game number equal to the current one; every packet
			// is still stored afterwards.
			if (statePacket.GameNumber != null &&
			    statePacket.GameNumber.Value() != 0 &&
			    statePacket.GameNumber.Value() == _tableCtx.CurrentGameNumber2())
			{
				// Null when no earlier state for this game has been stored.
				PmScStatesSet stackSizes = _zeroStacksizeController.GetStates(statePacket.GameNumber.Value());
				foreach (SeatState seatState in statePacket.Players.Seats)
				{
					PlayerId playerId = seatState.HandInfo.GetPlayerId();
					// Only seats with a non-empty id, a non-zero chip count and a non-zero stack
					// are considered.
					if (playerId.IsNotEmpty() &&
					    seatState.HandInfo.ChipCount != null &&
					    seatState.HandInfo.ChipCount.Value() != 0 &&
					    seatState.StackSize != null &&
					    seatState.StackSize.Value() != 0)
					{
						if (stackSizes == null || !stackSizes.ContainsZeroStacksizeState(seatState.HandInfo.GetPlayerId()))
						{
							if (!handState.Players.ContainsPlayer(seatState.HandInfo.GetPlayerId()) && seatState.StackSize != null)
							{
								// First rule: take the first hand seat without an id that the
								// packet does not list. It qualifies when its stack is within
								// tolerance of the packet stack; with tolerance 0.5, stacks 100
								// and 100.4 differ by 0.4 and the seat is reassigned.
								HandPlayer emptySeat = handState.Players.All().FirstOrDefault(s => !s.GetPlayerId().IsNotEmpty());
								if (emptySeat != null && !statePacket.Players.ContainsPlayer(emptySeat.GetPlayerId()))
								{
									double stackSizeTolerance = StackSizeTolerance;
									if (handState.Players.HasPlayerWithStack(emptySeat.Stack, stackSizeTolerance) &&
									    Math.Abs(emptySeat.Stack - seatState.StackSize.Value()).IsLessOrEqual(stackSizeTolerance, 1e-05))
									{
										ChangeSeatPlayer(emptySeat.GetSeatNumber(), playerId, handState);
										continue;
									}
								}

								// The three matching rules below run one after another. One packet
								// seat triggers ChangeSeatPlayer at most once; the first match wins.
								HandPlayer seat = CheckHighLevelSeat(seatState.StackSize.Value(), handState);
								if (seat != null && !statePacket.Players.ContainsPlayer(seat.GetPlayerId()))
								{
									ChangeSeatPlayer(seat.GetSeatNumber(), playerId, handState);
									continue;
								}

								Positions seatPosition;
								// Third rule, used only when a compared block count is set: the
								// hand seat at the packet seat's position is reassigned if the
								// packet does not list its player.
								if (_tableCtx.ComparedBlockCount != 0 && seatState.TryGetPosition(_tableCtx.ComparedBlockCount, out seatPosition))
								{
									HandPlayer seat2 = handState.Players.GetByPosition(seatPosition);
									if (!statePacket.Players.ContainsPlayer(seat2.GetPlayerId()))
									{
										ChangeSeatPlayer(seat2.GetSeatNumber(), playerId, handState);
									}
								}
							}
						}
					}
				}
			}

			// Stored states are dropped only when a completed hand reaches
			// RaiseNewPlayerAtSeatNoted.
			_zeroStacksizeController.AddState(statePacket);
		}

		private HandPlayer CheckHighLevelSeat(double stackSize, HandState handState)
		{
			// The preflop street maps the stack to a player index, which is then resolved to the
			// hand's player.
			int? seatByStack = handState.GetPreflop().FindSeatByStack(stackSize);
			if (seatByStack.HasValue)
			{
				return handState.Players.GetByIndex(seatByStack.Value);
			}

			return null;
		}

		private void ChangeSeatPlayer(int seatNmb, PlayerId playerId, HandState handState)
		{
			// Both the seat player and its state receive the new id, so later lookups by id find
			// the new player.
			HandPlayer pokerSiteSeat = handState.Players.GetBySeatNumber(seatNmb);
			PlayerId prevId = pokerSiteSeat.GetPlayerId();
			pokerSiteSeat.UpdatePlayer(playerId);
			pokerSiteSeat.State.PlayerId = playerId;
			_tableCtx.Logger?.LogMessageColored(
				$"Player changed on seat #{seatNmb} to {playerId} from {prevId} (PmChangedPlayerSupervisor",
				Color.AntiqueWhite);
			_tableCtx.DealerState.Seats?.SaveNewName(playerId, seatNmb);

			// PlayerUpdated fires before the hand state is republished with IsPlayerUpdated set.
			PlayerUpdated?.Invoke(new HandScreeningPlayerUpdatedEventArgs{SeatNmb = seatNmb,GameNumber=handState.Info.GetGameNumber(), NewPlayerIdInfo = playerId, PrevPlayerIdInfo = prevId});
			_tableCtx.OnHandStateReceived(new LiveHandReceivedArgs
			{
				IsPlayerUpdated = true,
				TableCtx = _tableCtx,
				Hand = handState
			});
		}

		private void RaiseNewPlayerAtSeatNoted(LiveHandReceivedArgs args)
		{
			// Only completed hands drop their stored states; incomplete updates keep them for
			// later packets.
			if (args.Hand.IsCompleted)
			{
				_zeroStacksizeController.RemoveState(args.Hand.Info.GetGameNumber());
			}
		}
	}
}
