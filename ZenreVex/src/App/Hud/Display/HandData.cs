/*
 * Holds hand data for display code: HandActionContext ties a HandState to its live actions plus
 * three status flags, and ActionBatch carries PlayerEntry items. Neither type has logic.
 */
using Placeholders;
using JalriVo;
using ZenreVex;
using System.Collections.Generic;
using dalbeRel;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.HandScreening;
using ActionFiltering;
using HandFrameBuilding;
using Gurock.SmartInspect;

namespace App.Hud.Display
{
	public class HandActionContext
	{
		public HandState Hand;
		public List<ILiveAction> liveActions;
		public bool isReady = false; 
		public bool hasSummary;
		public bool isFinal;

		/// <summary>
		/// Only Hand and liveActions are set here, so all three flags start as false.
		/// </summary>
		public HandActionContext(HandState hand, List<ILiveAction> actions)
		{
			Hand = hand;
			liveActions = actions;
		}
	}

	public class ActionBatch
	{
		public List<PlayerEntry> Items;
	}
}
