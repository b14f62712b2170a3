/*
 * Keeps a locked view of which tracked rooms currently have a running client process. The
 * constructor subscribes to the watcher's start and terminate events and seeds the running list
 * from processes already alive, so lookups work before StartWatching is called. StartWatching
 * hands room process names to the watcher, and AddRooms does the same once watching. The watcher's
 * callbacks then filter by room process name, update the running list and re-raise the change as
 * MonitoredProcessStarted or MonitoredProcessTerminated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using Common;
using Common.Services;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Integration;
using ZenreVex.Poker;

namespace App.Hud.Display
{
	public class ProcessRoomMonitor
	{
		/// <summary>
		/// The caller's list is stored as is, so rooms appended by AddRooms also show up in that
		/// list.
		/// </summary>
		readonly List<Rooms> _trackedRooms;
		readonly ProcessWatcher _watcher;
		readonly List<ProcessRoomMatch> _runningRooms = new List<ProcessRoomMatch>();
		readonly object _sync = new object();

		public bool IsWatching { get; private set; }

		public List<Rooms> MonitoredRooms
		{
			get
			{
				lock (_sync)
				{
					// Returns a copy so callers can enumerate it without holding the lock while
					// AddRooms appends.
					return _trackedRooms.ToList();
				}
			}
		}

		public ProcessRoomMonitor(List<Rooms> trackedRooms, ProcessWatcher watcher)
		{
			_trackedRooms = trackedRooms;
			_watcher = watcher;
			_watcher.ProcessStarted += OnProcessStarted;
			_watcher.ProcessTerminated += OnProcessTerminated;
			_runningRooms = ProcessWatchInfo.FindRunningProcesses(_trackedRooms.SelectMany(r => RoomProcessNames.GetRoomProcessNames(r)).NotNull().ToArray()).ToList(ppid => RoomProcessNames.ToProcessRoomMatch(ppid));
		}

		public event Action<ProcessRoomMatch> MonitoredProcessStarted;

		public event Action<ProcessRoomMatch> MonitoredProcessTerminated;

		public void StartWatching()
		{
			lock (_sync)
			{
				IsWatching = true;
				_watcher.Watch(_trackedRooms.SelectMany(r => RoomProcessNames.GetRoomProcessNames(r)).ToArray());
			}
		}

		public void AddRooms(IEnumerable<Rooms> roomsToWatch)
		{
			if (roomsToWatch == null)
				throw new ArgumentNullException(nameof(roomsToWatch));
			
			lock (_sync)
			{
				// Only rooms not yet tracked go further, and duplicates in the input are dropped
				// too, since Except yields distinct items.
				var addedRooms = new List<Rooms>(roomsToWatch.Except(_trackedRooms));
				if (addedRooms.Count > 0)
				{
					_runningRooms.AddRange(ProcessWatchInfo.FindRunningProcesses(addedRooms.SelectMany(r => RoomProcessNames.GetRoomProcessNames(r)).NotNull().ToArray())
						.ToList(ppid => RoomProcessNames.ToProcessRoomMatch(ppid)));
					if (IsWatching)
					{
						// Removing _trackedRooms again has no effect here, since addedRooms
						// already excludes them. While watching, added rooms are appended to
						// _trackedRooms once they are watched.
						_watcher.Watch(addedRooms.Except(_trackedRooms).SelectMany(r => RoomProcessNames.GetRoomProcessNames(r)).ToArray());
						_trackedRooms.AddRange(addedRooms);
					}
					else
					{
						_trackedRooms.AddRange(addedRooms);
					}
				}
			}
		}

		public bool TryGetProcess(Rooms room, out ProcessRoomMatch runningRoom)
		{
			lock (_sync)
			{
				// If a room has several running processes, only the first recorded match is
				// returned.
				runningRoom = _runningRooms.FirstOrDefault(r => r.Room == room);
				return !runningRoom.IsDefault();
			}
		}

		public bool IsRoomMonitored(Rooms room)
		{
			lock (_sync)
			{
				// Checks running processes, not the tracked list, so a tracked room with no live
				// process gives false.
				return _runningRooms.Any(r => r.Room == room);
			}
		}

		void OnProcessTerminated(ProcessEventArgs args)
		{
			// Events for processes that are not room clients are ignored before the lock is taken.
			if (!RoomProcessNames.IsRoomProcessName(args.ProcessName))
				return;
			
			lock (_sync)
			{
				LogSessions.Main.LogMessage($"{args} monitored process terminated");
				var room = new ProcessRoomMatch
				{
					ProcessId = args.ProcessId,
					Room = RoomProcesses.GetRoomByProcessId(args.ProcessId),
					ProcessName = args.ProcessName.ToLower()
				};
				_runningRooms.RemoveIfExists(room);
				// Subscribers run while the lock is held, so a handler that waits on another
				// thread calling into this monitor would block.
				MonitoredProcessTerminated?.Invoke(room);
			}
		}

		void OnProcessStarted(ProcessEventArgs args)
		{
			if (!RoomProcessNames.IsRoomProcessName(args.ProcessName))
				return;
			
			lock (_sync)
			{
				LogSessions.Main.LogMessage($"{args} monitored process started");
				var room = new ProcessRoomMatch
				{
					ProcessId = args.ProcessId,
					Room = RoomProcesses.GetRoomByProcessId(args.ProcessId),
					ProcessName = args.ProcessName.ToLower()
				};
				_runningRooms.AddIfNotContains(room);
				MonitoredProcessStarted?.Invoke(room);
			}
		}
	}
}
