/*
 * Holds static tables that map rooms to helper process names, plus a few fixed helper and emulator
 * names and a platform-specific external folder path. IsProcessInjected normalises a process name
 * to end in ".exe". It then checks IntegrationRooms first and falls back to RoomProcessEntries.
 * All tables are public mutable statics shared by every caller.
 */
using ZenreVex.Integration;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ActionFiltering
{
	public class IntegrationProcessRegistry
	{
		/// <summary>
		/// Only the last two entries set IsInjected; the others keep the default false.
		/// </summary>
		public static List<IntegrationRoomInfo> IntegrationRooms = new List<IntegrationRoomInfo>
		{
			new IntegrationRoomInfo
			{
				Room = Rooms.PlanetWin365,
				IntegratedProcessName = "h2nhive.exe"
			},
			new IntegrationRoomInfo
			{
				Room = Rooms.Microgaming,
				IntegratedProcessName = "h2nmpn.exe"
			},
			new IntegrationRoomInfo
			{
				Room = Rooms.UPoker,
				IntegratedProcessName = "h2nupoker.exe",
				IsInjected = true
			},
			new IntegrationRoomInfo
			{
				Room = Rooms.Baazi,
				IntegratedProcessName = "h2nbaazi.exe",
				IsInjected = true
			}
		};

		/// <summary>
		/// Its ProcessName equals EmaProcessName, so both must change together.
		/// </summary>
		public static TableRoomInfo PrimaryEmulatorEntry = new TableRoomInfo
		{
			ProcessName = "h2nema.exe"
		};

		public static string EmulatorDllName = "h2nemi.dll";

		public static List<TableRoomInfo> RoomProcessEntries = new List<TableRoomInfo>
		{
			new TableRoomInfo
			{
				Room = Rooms.PokerKingdom,
				ProcessName = "h2npokerkingdom.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.PPPoker,
				ProcessName = "h2npppokere.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.UPoker,
				ProcessName = "h2nupoker.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.PokerKing,
				ProcessName = "h2npokerking.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.FishPokers,
				ProcessName = "h2nfishpokers.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.OhPoker,
				ProcessName = "h2nohpoker.exe"
			},
			new TableRoomInfo
			{
				Room = Rooms.OnePS,
				ProcessName = "h2noneps.exe"
			}
		};

		public static string EmaProcessName = "h2nema.exe";

		public static string MnoxProcessName = "h2npmnox.exe";

		public static string MldProcessName = "h2npmld.exe";

		/// <summary>
		/// Uses the current working directory at call time and the operating system's bitness, not
		/// the process's bitness.
		/// </summary>
		public static string GetExternalFolder()
		{
			return Environment.CurrentDirectory + "\\external\\" + (Environment.Is64BitOperatingSystem ? "x64" : "x86");
		}

		/// <summary>
		/// Lazily yields the three helper names in a fixed order, reading the fields on each
		/// enumeration.
		/// </summary>
		public static IEnumerable<string> EnumerateProcessNames()
		{
			yield return EmaProcessName;
			yield return MnoxProcessName;
			yield return MldProcessName;
		}

		/// <summary>
		/// A null name throws at EndsWith. Matching is exact and case-sensitive, so "H2NUPOKER.EXE"
		/// matches nothing and yields false. Example: "h2nupoker" becomes "h2nupoker.exe", which is
		/// found in IntegrationRooms with IsInjected true, so the same-named RoomProcessEntries
		/// entry is never consulted.
		/// </summary>
		public static bool IsProcessInjected(string processName)
		{
			string targetProcessName = processName;
			if (!targetProcessName.EndsWith(".exe"))
			{
				targetProcessName += ".exe";
			}
			IntegrationRoomInfo integrationRoomInfo = IntegrationProcessRegistry.IntegrationRooms.FirstOrDefault((IntegrationRoomInfo info) => info.IntegratedProcessName == targetProcessName);
			if (integrationRoomInfo == null)
			{
				// With no match in either list the result is false; otherwise the table entry's
				// IsEnabled is returned.
				return IntegrationProcessRegistry.RoomProcessEntries.FirstOrDefault((TableRoomInfo entry) => entry.ProcessName == targetProcessName)?.IsEnabled ?? false;
			}
			return integrationRoomInfo.IsInjected;
		}

		public IntegrationProcessRegistry()
		{
		}
	}
}
