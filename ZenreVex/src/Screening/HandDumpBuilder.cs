using Gurock.SmartInspect;
using HandFrameBuilding;
using Placeholders;

namespace Screening
{
	/// <summary>
	/// Turns the table state read from one memory dump into the frame the hand frame builder takes:
	/// the table's settings, the game number, the players at the seats, the street and the board.
	/// </summary>
	public class HandDumpBuilder
	{
		public FrameDumpExtra Build(TableStatePacket packet, TableContext table)
		{
			FrameDumpExtra dump = packet.ToPacket();
			table.Logger?.LogVerbose($"Dump frame #{dump.GameNumber?.Current()}, {dump.OccupiedSeats.GetCount()} seats");
			return dump;
		}
	}
}
