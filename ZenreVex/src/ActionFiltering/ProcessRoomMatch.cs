using ZenreVex.Poker;

namespace ActionFiltering
{
	/// <summary>
	/// A running poker client process and the room it belongs to.
	/// </summary>
	public struct ProcessRoomMatch
	{
		public int ProcessId;
		public string ProcessName;
		public Rooms Room;

		public override string ToString() => $"{ProcessName} ({ProcessId}) {Room}";
	}
}
