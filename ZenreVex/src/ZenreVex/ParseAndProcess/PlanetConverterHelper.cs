/*
 * Finds the room a table name belongs to by its abbreviation prefix. This is the part before the
 * first underscore or, when there is no underscore, a cached abbreviation that is followed by a
 * digit or by a space and a digit.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public static class PlanetConverterHelper
	{
		public static Rooms? ReadRoomConvertedFrom(this string? tableName)
		{
			if (tableName is null)
			{
				return null;
			}

			var separatorIndex = tableName.IndexOf('_');
			if (separatorIndex == -1)
			{
				foreach (var room in RoomsHelper.RoomsAbbreviationsCache)
				{
					// If "AB" were cached, "AB12" and "AB 3" would match but "ABC" would not.
					// Cache entries are tried in order and the first match wins.
					if (tableName.StartsWith(room.Key)
						&& ((tableName.Length > room.Key.Length && tableName[room.Key.Length].IsDigit())
							|| (tableName.Length > room.Key.Length + 1
								&& tableName[room.Key.Length] == ' '
								&& tableName[room.Key.Length + 1].IsDigit())))
					{
						return room.Value;
					}
				}

				return null;
			}

			var potentialRoom = tableName.Substring(0, separatorIndex);

			if (RoomsHelper.IsRoomAbbreviation(potentialRoom))
			{
				return RoomsHelper.RoomFromAbbreviation(potentialRoom);
			}

			return null;
		}
	}
}
