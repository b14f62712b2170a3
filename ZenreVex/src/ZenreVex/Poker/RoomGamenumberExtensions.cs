/*
 * Two extension overloads build the same RoomGamenumber, so either the room or the game number can
 * be the receiver.
 */
namespace ZenreVex.Poker
{
	public static class RoomGamenumberExtensions
	{
		public static RoomGamenumber ToRoomGamenumber(this Rooms room, long gameNumber)
		{
			return new RoomGamenumber()
			{
				Room = room,
				GameNumber = gameNumber,
			};
		}

		public static RoomGamenumber ToRoomGamenumber(this long gameNumber, Rooms room)
		{
			return new RoomGamenumber()
			{
				Room = room,
				GameNumber = gameNumber,
			};
		}
	}
}
