/*
 * Reports the client version of poker room processes to telemetry and to the live log. The
 * constructor subscribes to the monitor's MonitoredProcessStarted event and registers the rooms.
 * It then runs the same handler for any process the monitor already matched, so clients started
 * before the logger are also reported. Each start reads the locale and exe version from the
 * process and passes them to LogClientVersion, which asks H2NVersionsDllProxy whether that version
 * is supported. Exceptions in either step are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Integration.Services;
using ZenreVex.Poker;
using Process = System.Diagnostics.Process;

namespace ActionFiltering
{
	public class RoomClientVersionLogger
	{
		private readonly RoomClientLocaleProviderFactory _roomClientLocaleProviderFactory = new RoomClientLocaleProviderFactory();
		private readonly IEnumerable<Rooms> _rooms;

		public RoomClientVersionLogger(Rooms room, global::App.Hud.Display.ProcessRoomMonitor monitor)
			: this(new List<Rooms> {room}, monitor) { }

		public RoomClientVersionLogger(List<Rooms> rooms, global::App.Hud.Display.ProcessRoomMonitor monitor) {
			this._rooms = rooms;
			// Subscribing before AddRooms lets a process that is matched while the rooms are being
			// registered reach the handler; the loop below covers processes matched earlier.
			monitor.MonitoredProcessStarted += this.OnRoomProcessStarted;

			monitor.AddRooms(rooms);

			foreach (Rooms room in rooms)
				if (monitor.TryGetProcess(room, out var match))
					this.OnRoomProcessStarted(match);
		}
		
		/// <summary>
		/// Keys already sent to telemetry, built as locale + version + process name (for example
		/// "com" + "1234" + "client" gives "com1234client"). Entries are never removed.
		/// </summary>
		readonly List<string> _loggedClients = new List<string>();

		/// <summary>
		/// A process that has already exited is logged as an exception and not reported.
		/// </summary>
		private void OnRoomProcessStarted(ProcessRoomMatch match) {
			try
			{
				Process process = Process.GetProcessById(match.ProcessId);
				// Locale is null when the factory has no provider for the room;
				// RoomsClientVersionInfo.ToString then prints "default".
				var info = new RoomsClientVersionInfo
				{
					Room = match.Room,
					ProcessName = process.ProcessName,
					ProcessId = process.Id,
					Locale = _roomClientLocaleProviderFactory
						.FindRoomClientLocaleProvider(match.Room)
						?.GetClientLocale(process),
					Version = new ClientExeVersionProvider().GetVersion(process),
				};

				this.LogClientVersion(info);
			}
			catch (Exception e)
			{
				LogSessions.Live?.LogException("in RoomsClientVersionLogger.OnRoomProcessStarted", e);
			}
		}

		public void LogClientVersion(RoomsClientVersionInfo info) {
			try
			{
				string key = info.Locale + info.Version + info.ProcessName;
				// Passing false requires an exact version match. The first call loads the native
				// versions library and may throw, which the catch below logs.
				var supported = H2NVersionsDllProxy.IsSupported(info.Room, info.Locale, info.Version, false);

				// Telemetry is sent once per key, but the message and the warning below are logged
				// on every start.
				if (!_loggedClients.Contains(key))
				{
					Telemetry.Main?.TrackEvent(TeleEvents.RoomClientStarted,
						new Dictionary<string, string>
						{
							{ "Room", info.Room.ToString() },
							{ "Room.Locale", info.Locale },
							{ "Room.ClientVersion", info.Version },
							{ "Room.IsSupported", supported.ToString() }
						},
						null
					);

					_loggedClients.Add(key);
				}

				LogSessions.Live?.LogMessage($"Room client {info} has been started." + (supported ? "The version is supported" : null));

				if (!supported)
				{
					LogSessions.Live?.LogWarning($"Unsupported room client version {info}");
				}
			}
			catch (Exception e)
			{
				LogSessions.Live?.LogException("in RoomsClientVersionLogger.LogRoomClientVersion", e);
			}
		}
	}
}
