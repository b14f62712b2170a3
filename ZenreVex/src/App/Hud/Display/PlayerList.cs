/*
 * Holds a list of PartialHandFrame objects that starts empty and has no logic.
 */
using HandFrameBuilding;
using Common;
using Gurock.SmartInspect;
using System.Collections.Generic;

namespace App.Hud.Display
{
	public class PlayerList
	{
		public List<PartialHandFrame> Players = new List<PartialHandFrame>();
	}
}
