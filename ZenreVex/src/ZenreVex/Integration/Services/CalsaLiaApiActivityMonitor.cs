/*
 * Tracks, per table window handle, whether API hand messages are still arriving. It raises
 * ApiActivated when a table becomes active and ApiDeactivated when it times out.
 * HandleApiMessageReceived stores a fresh state for hand-start messages, or refreshes the
 * timestamp of the state with the same game number for other messages, and then makes sure the
 * 5-second check timer is running. On each tick the timer removes states whose last message is at
 * least three minutes old, raising ApiDeactivated for each, and stops itself once no states
 * remain. The dictionary is only touched under _syncRoot, and both events are raised while that
 * lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;
using Timer=System.Timers.Timer;

namespace ZenreVex.Integration.Services
{
	public class CalsaLiaApiActivityMonitor : IDisposable
	{
		private readonly object _syncRoot = new object();
		/// <summary>
		/// Keyed by table window handle; entries are replaced by hand-start messages and removed
		/// only by the timer check.
		/// </summary>
		private readonly Dictionary<IntPtr, CalsaLiaApiActivityState> _tableHwndApiActivityState = new Dictionary<IntPtr, CalsaLiaApiActivityState>();
		
		/// <summary>
		/// The callback will be called with parameter tableHwnd
		/// </summary>
		public event Action<IntPtr> ApiActivated;

		/// <summary>
		/// The callback will be called with parameter tableHwnd
		/// </summary>
		public event Action<IntPtr> ApiDeactivated;

		/// <summary>
		/// 3 * 60 * 1000 = 180000 ms.
		/// </summary>
		const int ApiInactivityTimeoutMs = 3 * 60 * 1000;

		public bool IsApiActive(IntPtr tableHwnd)
		{
			lock(_syncRoot)
			{
				return _tableHwndApiActivityState.TryGetValue(tableHwnd, out var activityState)
					&& _isApiActive(activityState);
			}
		}
		
		/// <summary>
		/// Scans all states in turn and uses the first one whose last game number matches.
		/// </summary>
		public bool IsApiActive(long gameNumber)
		{
			lock(_syncRoot)
			{
				var activityState = _tableHwndApiActivityState.Values.FirstOrDefault(h => h.LastReceivedMessageGameNumber == gameNumber);
				return activityState != null && _isApiActive(activityState);
			}
		}
		
		public bool IsApiActive(Rooms room)
		{
			lock(_syncRoot)
			{
				var activityState = _tableHwndApiActivityState.Values.FirstOrDefault(h => h.ApiMessageRoom == room);
				return activityState != null && _isApiActive(activityState);
			}
		}

		/// <summary>
		/// A hand-start message carries both a handle and a room, so a match on either one counts;
		/// other messages can only be matched by game number.
		/// </summary>
		public bool IsApiActive(IIntegratedHandMsg handMsg)
		{
			if (handMsg is IntegratedHandStartMsg handStartMsg)
				return IsApiActive(new IntPtr(handStartMsg.TableHwnd)) || IsApiActive(handStartMsg.Room);
			return IsApiActive(handMsg.GameNumber);
		}
		
		public bool IsApiActive(int tableHWnd, Rooms room)
		{
			return IsApiActive(new IntPtr(tableHWnd)) || IsApiActive(room);
		}

		private bool _isApiActive(CalsaLiaApiActivityState activityState)
		{
			if (activityState == null)
				throw new ArgumentNullException(nameof(activityState));
			// A message 179 seconds old gives 179000 < 180000, so the table is active; at 180
			// seconds it is not.
			return (DateTime.Now - activityState.LastReceivedApiMessageTime).TotalMilliseconds < ApiInactivityTimeoutMs;
		}

		public void HandleApiMessageReceived(IIntegratedHandMsg handMsg)
		{
			lock(_syncRoot)
			{
				var tableHwnd = IntPtr.Zero;
				var wasActive = false;
				if (handMsg is IntegratedHandStartMsg handStartMsg) {
					// Read before the state is overwritten, so a new hand on a table that is
					// already active raises no ApiActivated. The lock is re-entered here, which
					// Monitor allows on the same thread.
					wasActive = IsApiActive(new IntPtr(handStartMsg.TableHwnd));
					
					tableHwnd = new IntPtr(handStartMsg.TableHwnd);
					_tableHwndApiActivityState.AddOrSet(tableHwnd, new CalsaLiaApiActivityState
					{
						LastReceivedApiMessageTime = DateTime.Now,
						LastReceivedMessageGameNumber = handStartMsg.GameNumber,
						ApiMessageRoom = handStartMsg.Room
					});
				}
				else {
					// When nothing matches, FirstOrDefault returns a default pair with a null
					// Value, and the message is ignored.
					var activityStateKvp = _tableHwndApiActivityState.FirstOrDefault(kvp => kvp.Value.LastReceivedMessageGameNumber == handMsg.GameNumber);
					if (activityStateKvp.Value != null) {
						activityStateKvp.Value.LastReceivedApiMessageTime = DateTime.Now;
						tableHwnd = activityStateKvp.Key;
						// The timestamp was refreshed just above, so this is true. As a result,
						// only hand-start messages can raise ApiActivated.
						wasActive = _isApiActive(activityStateKvp.Value);
					}
				}

				// A zero handle means no state was found for a non-start message.
				if (!wasActive && tableHwnd != IntPtr.Zero)
					ApiActivated?.Invoke(tableHwnd);
				
				_ensureApiTimeoutChecking();
			}
		}

		/// <summary>
		/// Created lazily on the first message. System.Timers.Timer raises Elapsed on a pool
		/// thread, which is why the check takes the lock.
		/// </summary>
		private Timer _statChangingCheckTimer;
		
		private void _ensureApiTimeoutChecking()
		{
			if (_statChangingCheckTimer == null)
			{
				// With a 5000 ms interval, deactivation is reported up to about five seconds after
				// the timeout passes.
				_statChangingCheckTimer = new Timer(5000);
				_statChangingCheckTimer.Elapsed += _statChangingCheckTimerOnElapsed;
			}
			
			if (!_statChangingCheckTimer.Enabled)
			{
				_statChangingCheckTimer.Start();
			}
		}

		private void _statChangingCheckTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			_checkActiveState();
		}

		private void _checkActiveState()
		{
			lock(_syncRoot)
			{
				// Iterates over a copy of the keys because entries are removed inside the loop,
				// and removing them while enumerating the live key collection would throw.
				foreach (var tableHwnd in _tableHwndApiActivityState.Keys.ToList())
				{
					if (!_tableHwndApiActivityState.ContainsKey(tableHwnd))
						continue;

					if (!IsApiActive(tableHwnd))
					{
						_tableHwndApiActivityState.Remove(tableHwnd);
						ApiDeactivated?.Invoke(tableHwnd);
					}
				}

				// The next message restarts the timer through _ensureApiTimeoutChecking.
				if (_tableHwndApiActivityState.Count == 0)
					_statChangingCheckTimer.Stop();
			}
		}

		/// <summary>
		/// Only the timer is released; the stored states and event subscribers are left as they
		/// are.
		/// </summary>
		public void Dispose()
		{
			_statChangingCheckTimer?.Dispose();
		}
	}
}
