/*
 * Reads the PokerStars user.ini from local app data to expose the hand history save path and the
 * player's preferred seat for each persistent table seat. The constructor seeds seats 2 to 10 with
 * 0, loads the file once, then starts a file watcher that reloads it on each change. A reload
 * overwrites both values from the file, or resets them when their line is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Integration;

namespace HandTitleParsers
{
	public sealed class PokerStarsRoomSettingsProvider : IRoomSettingsProvider
	{
		readonly string fUserSettingsPath = DirectoryHelper.AppDataLocal + @"\PokerStars\user.ini";
		public List<int> SeatNumbers = new List<int>() { 2, 3, 4, 5, 6, 7, 8, 9, 10 };
		public bool IsEnabled;

		readonly Dictionary<int, int> _preferredSeats = new Dictionary<int, int>();
		readonly SingleFileWatcher _watcher;
		bool _disposed;

		public PokerStarsRoomSettingsProvider()
		{
			foreach (int seat in SeatNumbers)
				_preferredSeats.Add(seat, 0);

			LoadUserSettingsFile();

			_watcher = new SingleFileWatcher(fUserSettingsPath);
			_watcher.Changed += OnUserSettingsFileChanged;
			_watcher.Enable();
		}

		void LoadUserSettingsFile()
		{
			// A missing file is only logged. ReadAllLines then throws, and the catch logs again,
			// so the previous values stay in place.
			if (!File.Exists(fUserSettingsPath))
				LogSessions.Main.LogMessage($"PokerStars user settings file doesn't exists at {fUserSettingsPath}");
			try
			{
				string[] lines = File.ReadAllLines(fUserSettingsPath);
				bool seatPrefFound = false;
				bool handsPathFound = false;
				foreach (string s in lines)
				{
					if (s.StartsWith("SaveMyHandsPath="))
					{ SaveMyHandsPath = s.Substring("SaveMyHandsPath=".Length, (s.Length - "SaveMyHandsPath=".Length)).RemoveStrokeEndings();
						LogSessions.Main.LogMessage($"PokerStars.{s}");
						handsPathFound = true;
					}
					else if (s.StartsWith("SeatPref="))
					{
						LogSessions.Main.LogMessage($"PokerStars.{s}");
						UpdatePreferredSeats(s.Substring("SeatPref=".Length, (s.Length - "SeatPref=".Length)).RemoveStrokeEndings());
						seatPrefFound = true;
					}
				}

				if (!seatPrefFound)
					foreach (int seat in SeatNumbers)
						_preferredSeats.AddOrSet(seat, 0);
				if (!handsPathFound)
					SaveMyHandsPath = null;
			}
			catch (Exception e)
			{
				LogSessions.Main.LogException($"in {nameof(PokerStarsRoomSettingsProvider)}.ProcessUserSettingsFile", e);
			}
		}

		void UpdatePreferredSeats(string line)
		{
			// Each space-separated value is parsed, shifted by one and stored under the persistent
			// seat its position maps to; for example "0 3" stores 1 under seat 2 and 4 under seat
			// 6. A non-number or a tenth value throws, which the catch in LoadUserSettingsFile
			// logs after the earlier seats were already set.
			List<int> seatsPreference = line.Trim().Split(' ').Select(s => int.Parse(s) + 1).ToList();
			for (var i = 0; i < seatsPreference.Count; i++)
			{
				_preferredSeats.AddOrSet(GetPersistentIdBySeatNum(i), seatsPreference[i]);
			}
		}

		int GetPersistentIdBySeatNum(int seatIndex)
		{
			// The nine positions map onto persistent seats 2 to 10, each used once, matching the
			// keys seeded from SeatNumbers.
			switch (seatIndex)
			{
				case 0:
					return 2;
				case 1:
					return 6;
				case 2:
					return 8;
				case 3:
					return 9;
				case 4:
					return 10;
				case 5:
					return 4;
				case 6:
					return 7;
				case 7:
					return 3;
				case 8:
					return 5;
				default:
					throw new InvalidOperationException();
			}
		}

		public int? PreferredSeat(int persistentTableSeat)
		{
			// Seats outside the seeded keys give null rather than 0.
			if (_preferredSeats.TryGetValue(persistentTableSeat, out int result))
				return result;
			return null;
		}

		public string SaveMyHandsPath { get; private set; }

		public void Dispose()
		{
			// Repeated calls return early, so the watcher is disposed only once.
			if (_disposed)
				return;
			
			_disposed = true;
			_watcher.Dispose();
		}

		void OnUserSettingsFileChanged(string path)
		{
			LoadUserSettingsFile();
		}
	}
}
