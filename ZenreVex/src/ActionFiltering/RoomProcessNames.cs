/*
 * Maps rooms to client executable names and the reverse. Some rooms yield two names and two rooms
 * share one name. Also builds a process-to-room record whose room comes from a lookup by process
 * id.
 */
using Common.Services;
using ZenreVex.Integration;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ActionFiltering
{
	public static class RoomProcessNames
	{
		/// <summary>
		/// An iterator, so an unlisted room throws ArgumentOutOfRangeException only when
		/// enumeration starts, not when this is called.
		/// </summary>
		public static IEnumerable<string> GetRoomProcessNames(this Rooms room)
		{
			switch (room)
			{
			case Rooms.PokerStars:
				yield return "pokerstars.exe";
				yield return "fulltilt.exe";
				break;
			case Rooms.Pacific:
			case Rooms.Adda52:
				yield return "poker.exe";
				break;
			case Rooms.Baazi:
				yield return "pokerbaazi.exe";
				break;
			case Rooms.Winamax:
				yield return "winamax poker.exe";
				break;
			case Rooms.PlanetWin365:
				yield return "planetwin365.exe";
				break;
			case Rooms.TigerGaming:
				yield return "gameclient.exe";
				break;
			case Rooms.PPPoker:
				yield return "pppoker.exe";
				break;
			case Rooms.UPoker:
				yield return "upoker.exe";
				break;
			case Rooms.NineStacks:
				yield return "9stackspokerpro.exe";
				break;
			case Rooms.KKPoker:
				yield return "kkteenpatti.exe";
				break;
			case Rooms.Microgaming:
				yield return "mppoker.exe";
				yield return "redkingspoker.exe";
				break;
			case Rooms.IPoker:
				yield return "pokerclient.exe";
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(room));
			}
		}

		/// <summary>
		/// Lowercases first, so matching is case-insensitive. The list holds the same fourteen
		/// names the switch above yields; adding a room means editing both.
		/// </summary>
		public static bool IsRoomProcessName(string processName)
		{
			processName = processName.ToLower();
			return processName == "pokerstars.exe" || processName == "poker.exe" || processName == "pokerbaazi.exe" || processName == "winamax poker.exe" || processName == "planetwin365.exe" || processName == "gameclient.exe" || processName == "pppoker.exe" || processName == "upoker.exe" || processName == "kkteenpatti.exe" || processName == "mppoker.exe" || processName == "redkingspoker.exe" || processName == "fulltilt.exe" || processName == "9stackspokerpro.exe" || processName == "pokerclient.exe";
		}

		/// <summary>
		/// Unlike IsRoomProcessName, this compares case-sensitively. It throws for a room the
		/// switch does not list.
		/// </summary>
		public static bool ContainsRoomProcess(string processName, Rooms room)
		{
			return room.GetRoomProcessNames().Contains(processName);
		}

		/// <summary>
		/// The room is resolved from the process id, not from ProcessName.
		/// </summary>
		public static ProcessRoomMatch ToProcessRoomMatch(this ProcessNamePID process)
		{
			return new ProcessRoomMatch
			{
				ProcessId = process.ProcessId,
				ProcessName = process.ProcessName,
				Room = RoomProcesses.GetRoomByProcessId(process.ProcessId)
			};
		}
	}
}
