using System;
using ZenreVex.Poker;

namespace ZenreVex.Integration.Services
{
	/// <summary>
	/// What CalsaLiaApiActivityMonitor keeps per table: when the last API message came, the game
	/// number of the last hand start and its room.
	/// </summary>
	public class CalsaLiaApiActivityState
	{
		public DateTime LastReceivedApiMessageTime;

		public long LastReceivedMessageGameNumber;

		public Rooms ApiMessageRoom;
	}
}
