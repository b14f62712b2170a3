/*
 * Filters process start and stop notifications from a ProcessWatcher down to Android emulator
 * processes and raises them again as emulator events. The constructor subscribes to the watcher's
 * two events. Each handler asks WindowLookupHelper.ParseEmulator to map the process name to an
 * emulator and drops the notification when that returns null. The events are private, so listeners
 * attach through the Add/Remove methods. StartWatching hands the emulator name list to the
 * watcher, and FindRunningEmulators gives a one-off snapshot of emulators that are already
 * running.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Services;
using ZenreVex.Integration;
using ZenreVex.Integration.Services;

namespace ActionFiltering
{
	public class EmulatorProcessWatcher
	{
		private readonly ProcessWatcher _watcher;

		private event Action<EmulatorProcessEventArgs> EmulatorStarted;
		private event Action<EmulatorProcessEventArgs> EmulatorTerminated;

		public void AddStartedListener(Action<EmulatorProcessEventArgs> listener)
			=> EmulatorStarted += listener;

		public void RemoveStartedListener(Action<EmulatorProcessEventArgs> listener)
			=> EmulatorStarted -= listener;

		public void AddTerminatedListener(Action<EmulatorProcessEventArgs> listener)
			=> EmulatorTerminated += listener;

		public void RemoveTerminatedListener(Action<EmulatorProcessEventArgs> listener)
			=> EmulatorTerminated -= listener;

		public EmulatorProcessWatcher(ProcessWatcher watcher) {
			this._watcher = watcher;
			this._watcher.ProcessStarted += _onProcessStarted;
			this._watcher.ProcessTerminated += _onProcessTerminated;
		}

		/// <summary>
		/// Searches by the same name list that ParseEmulator recognises, and throws
		/// InvalidOperationException if any matched name still fails to parse.
		/// </summary>
		public List<AndroidEmulatorPID> FindRunningEmulators() {
			var procs = ProcessWatchInfo.FindRunningProcesses(WindowLookupHelper.EmulatorProcessNames);
			return procs.ToList(process => {
				AndroidEmulatorPID pid = default(AndroidEmulatorPID);
				var emulator = WindowLookupHelper.ParseEmulator(process.ProcessName);
				if (emulator == null)
					throw new InvalidOperationException();
				pid.Emulator = emulator.Value;
				pid.ProcessId = process.ProcessId;

				return pid;
			});
		}

		private void _onProcessTerminated(Common.Services.ProcessEventArgs args) {
			var emulator = WindowLookupHelper.ParseEmulator(args.ProcessName);
			if (emulator == null)
				return;

			// The emulator is parsed from the name as received, but listeners get the name in
			// lower case.
			EmulatorTerminated?.Invoke(new EmulatorProcessEventArgs
			{
				ProcessId = args.ProcessId,
				Emulator = emulator.Value,
				ProcessName = args.ProcessName.ToLower(),
			});
		}

		private void _onProcessStarted(Common.Services.ProcessEventArgs args) {
			var emulator = WindowLookupHelper.ParseEmulator(args.ProcessName);
			if (emulator == null)
				return;

			EmulatorStarted?.Invoke(new EmulatorProcessEventArgs
			{
				ProcessId = args.ProcessId,
				Emulator = emulator.Value,
				ProcessName = args.ProcessName.ToLower(),
			});
		}

		/// <summary>
		/// The constructor only subscribes to the watcher; this call supplies the process names it
		/// should watch.
		/// </summary>
		public void StartWatching()
			=> this._watcher.Watch(WindowLookupHelper.EmulatorProcessNames);
	}
}
