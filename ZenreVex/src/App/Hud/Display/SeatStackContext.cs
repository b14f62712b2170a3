/*
 * Groups the table, the stack snapshot, and the current and previous hands needed to work out how
 * a seat's stack changed.
 */
using Placeholders;
using HandFrameBuilding;
using ActionFiltering;
using dalbeRel;
using ZenreVex.Config;
using ZenreVex.HandScreening;
using ZenreVex.ParseAndProcess;
using JalriVo;
using System.Collections.Generic;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace App.Hud.Display
{
	public class SeatStackContext
	{
		public TableContext tableState;

		public HandStacksizeState stacksizeState;

		public PartialHandFrame seatInfo;

		public bool usesLastHandStacks;
		public HandState handState;
		public HandState currentHand;
		public bool isFirstHand;
		public bool isSettled;
		public HandState previousHand;

		public double GetStackDelta(int seat)
		{
			// Without last-hand stacks, the snapshot delta is used. Otherwise previousHand must be
			// set, and a current stack of 150 against a final stack of 120 gives 30.
			if (!usesLastHandStacks)
			{
				return stacksizeState.GetStacksizeDelta(seat, currentHand);
			}
			else
			{
				return currentHand.Players.FindBySeat(seat).Stack - previousHand.Summary.Seats.BySeat(seat).FinalStack;
			}
		}

		public List<ILiveAction> pendingActions = new List<ILiveAction>();
	}
}
