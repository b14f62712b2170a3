/*
 * Turns single system-wide key down and up notifications into hotkey combo pressed and released
 * notifications. The key handlers only record per-combo key timestamps. A background loop started
 * by Start wakes every 50 ms and calls ProcessHotKeysElapsed, which picks the combo to fire,
 * preferring the one with the most keys when registered combos overlap, and later clears finished
 * combos and raises the release. All tracking state is read and changed under one shared lock.
 * Registering or removing a combo also adds or removes its keys and modifiers on the underlying
 * key monitor taken from Workflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Events.HotKeyEvents;
using ZenreVex.Model;

namespace ZenreVex.Common
{
public class SystemWideHotKeyMonitor
{
	#region Constants

	/// <summary>
	/// Subtracted from the check time to give deltaTime, the lower time bound passed to every
	/// key-state query in ProcessHotKeysElapsed.
	/// </summary>
	public const int MaxHotKeyComboIntervalMs = 1000;

	/// <summary>
	/// If the newest key press in a combo is older than this, overlapping combos stop waiting for
	/// the longer combo to be completed.
	/// </summary>
	public const int MaxDelayBetweenKeysInComboMs = 250;

	#endregion

	#region Public fields

	/// <summary>
	/// Set by Start and cleared by Stop, which do not lock; StopOrStartIfRequired reads it under
	/// _lockObject.
	/// </summary>
	public bool IsRunning;

	#endregion

	#region Private fields

	/// <summary>
	/// A new source is created on each Start and the previous one is disposed there; Stop cancels
	/// it, which ends the wait in Loop.
	/// </summary>
	private CancellationTokenSource _cts;

	/// <summary>
	/// Holds one entry per registration, so the same combo appears once for each observer it was
	/// added with.
	/// </summary>
	private readonly List<MonitoredHotKeyState> _monitoredKeys = new List<MonitoredHotKeyState>();

	private readonly ISystemWideKeyMonitor _systemWideKeyMonitor = Workflow.Get<ISystemWideKeyMonitor>();

	/// <summary>
	/// Monitor locks are reentrant, so ProcessHotKeyPressed can lock again while its caller already
	/// holds this lock.
	/// </summary>
	private readonly object _lockObject = new object();

	#endregion

	#region Events

	public event Action<HotKeyCombo> HotKeyPressed;

	public event Action<HotKeyCombo> HotKeyReleased;

	#endregion

	#region Constructor/Destructor

	public SystemWideHotKeyMonitor()
	{
		// The handlers take _lockObject, so key events on the monitor's thread cannot interleave
		// with the polling loop.
		_systemWideKeyMonitor.SystemWideKeyDown += OnSystemWideKeyDown;
		_systemWideKeyMonitor.SystemWideKeyUp += OnSystemWideKeyUp;
	}

	#endregion

	#region Public methods

	/// <summary>
	/// The release time is written to every tracked key of every combo, not only to the released
	/// key. A single release therefore marks all held combos as up for the next release pass.
	/// </summary>
	public void HandleSystemWideKeyUp(ModifierKeys pressedModifiers, Key key, DateTime eventDateTime)
	{
		lock (_lockObject)
		{
			foreach (var monitoredKeyCombo in _monitoredKeys)
			{
				monitoredKeyCombo.PressedKeys.ForEach(pressedKeyState => pressedKeyState.LastUpTime = eventDateTime);
			}
		}
	}

	/// <summary>
	/// Only combos whose key set accepts this modifier and key pair record the press. Holding a key
	/// refreshes the existing entry's time instead of adding a duplicate entry.
	/// </summary>
	public void HandleSystemWideKeyDown(ModifierKeys modifiers, Key key, DateTime eventDateTime)
	{
		lock (_lockObject)
		{
			foreach (var monitored in _monitoredKeys.Where(s => s.HotKeyCombo.ContainsKeysInCombo(modifiers, key)))
			{
				var pressedKeyState = monitored.PressedKeys.FirstOrDefault(x => x.Key == key);
				if (pressedKeyState == null)
				{
					monitored.PressedKeys.Add(pressedKeyState = new PressedKeyState
					{
						Key = key,
						LastPressedTime = eventDateTime
					});
				}
				else
				{
					pressedKeyState.LastPressedTime = eventDateTime;
				}
			}
		}
	}

	/// <summary>
	/// WaitAny returns 258, WaitHandle.WaitTimeout, after each 50 ms without cancellation. Any
	/// other result means the token fired, and the loop ends.
	/// </summary>
	private void Loop(CancellationToken token)
	{
		try
		{
			var handles = new[] {token.WaitHandle};
			while (WaitHandle.WaitAny(handles, 50) == 258)
			{
				lock (_lockObject)
				{
					ProcessHotKeysElapsed(DateTime.Now);
				}
			}
		}
		catch (Exception ex)
		{
			// An exception ends the loop without clearing IsRunning.
			LogSessions.Main.LogException("in SystemWideHotKeyMonitor.Loop (probably while stopping)", ex);
		}
	}

	public void ProcessHotKeysElapsed(DateTime dateElapsed)
	{
		lock (_lockObject)
		{
			// For example, a check at 12:00:01.000 gives deltaTime 12:00:00.000.
			var deltaTime = dateElapsed.AddMilliseconds(-MaxHotKeyComboIntervalMs);

			// Candidates are combos not yet reported as pressed that have a key pressed since
			// deltaTime.
			var hotKeyCombosThatAreStillPressed = new List<MonitoredHotKeyState>();

			foreach (var monitoredKeyCombo in _monitoredKeys)
			{
				if (!monitoredKeyCombo.IsPressed
					&& monitoredKeyCombo.IsAnyKeyPressed(deltaTime))
				{
					hotKeyCombosThatAreStillPressed.Add(monitoredKeyCombo);
				}
			}

			// Hotkey combos are not intersecting - time to raise output events
			if (!hotKeyCombosThatAreStillPressed.IsIntersecting())
			{
				// Non-overlapping candidates fire independently once all their keys are down.
				foreach (var monitoredHotKeyState in hotKeyCombosThatAreStillPressed.Where(s => s.AllKeysArePressed(deltaTime, DateTime.MaxValue)))
				{
					ProcessHotKeyPressed(monitoredHotKeyState);
				}
			}
			else if (hotKeyCombosThatAreStillPressed.Count > 1)
			{
				// Overlapping candidates prefer the combo with the most keys, so holding CTRL then
				// A fires the two-key combo instead of the one-key combo.
				var longestFilledHotKeyComboMonitoredState = hotKeyCombosThatAreStillPressed.FirstWithMaxValue(s => s.HotKeyCombo.KeysCount);

				if (longestFilledHotKeyComboMonitoredState.AllKeysArePressed(deltaTime, DateTime.MaxValue))
				{
					ProcessHotKeyPressed(longestFilledHotKeyComboMonitoredState);
				}
				else
				{
					// The longest combo is not complete, so a shorter or tied combo may fire
					// instead, depending on how recent the presses are.
					var keysCount = hotKeyCombosThatAreStillPressed.Max(s => s.HotKeyCombo.KeysCount);
					MonitoredHotKeyState monitoredHotKeyState = null;

					// If every candidate is complete, the first combo with the maximum key count
					// wins.
					if (hotKeyCombosThatAreStillPressed.All(s => s.AllKeysArePressed(deltaTime, DateTime.MaxValue)))
					{
						monitoredHotKeyState =
							hotKeyCombosThatAreStillPressed.First(s => s.HotKeyCombo.KeysCount == keysCount);
					}
					else if (hotKeyCombosThatAreStillPressed.All(s => s.LastPressedKey.LastPressedTime < dateElapsed.AddMilliseconds(-MaxDelayBetweenKeysInComboMs)))
					{
						// Once every candidate's newest press is older than 250 ms, no longer
						// combo is expected, so the first complete candidate fires.
						monitoredHotKeyState = hotKeyCombosThatAreStillPressed.FirstOrDefault(s => s.AllKeysArePressed(deltaTime, DateTime.MaxValue));
					}
					else
					{
						// While presses are still recent, only a complete combo of maximum length
						// may fire. The shorter one waits until the next 50 ms tick or until it
						// ages past 250 ms.
						monitoredHotKeyState = hotKeyCombosThatAreStillPressed.FirstOrDefault
							(s => s.HotKeyCombo.KeysCount == keysCount && s.AllKeysArePressed(deltaTime, DateTime.MaxValue));
					}

					if (monitoredHotKeyState != null)
					{
						ProcessHotKeyPressed(monitoredHotKeyState);
					}
				}
			}

			// A combo keeps its state while only some of its keys are up, no released key was
			// pressed before deltaTime, and either nothing is up or the last press is recent. An
			// idle combo with no tracked keys also stays, because none of its keys are up.
			foreach (var monitoredHotKeyState in _monitoredKeys)
			{
				// this code allows to track the release of a HotKey containing the same modifiers (e.g. CTRL+TILDE, CTRL+1)
				if (monitoredHotKeyState.PressedKeys.Count(x => x.IsUp) != monitoredHotKeyState.HotKeyCombo.KeysSet.Keys.Count
				    // if released not all keys
				    && !monitoredHotKeyState.PressedKeys.Any(s => s.IsUp && s.LastPressedTime < deltaTime) // and no released key is older than deltaTime
				    && (!monitoredHotKeyState.PressedKeys.Any(s => s.IsUp) // and none are released
				        || !(monitoredHotKeyState.LastPressedKey.LastPressedTime < dateElapsed.AddMilliseconds(-MaxDelayBetweenKeysInComboMs)))
				    /* or latest key pressed is recent*/)
				{
					continue;
				}

				// we clear
				monitoredHotKeyState.PressedKeys.Clear();

				// ProcessHotKeyUp clears IsPressed on every entry for the same combo, so sibling
				// entries do not raise the release a second time.
				if (monitoredHotKeyState.IsPressed)
				{
					ProcessHotKeyUp(monitoredHotKeyState.HotKeyCombo);
				}
			}
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Called while ProcessHotKeysElapsed holds the lock. Every distinct non-null observer across
	/// all entries is told about the release, then the event and the Workflow message are raised.
	/// An exception skips the remaining notifications.
	/// </summary>
	private void ProcessHotKeyUp(HotKeyCombo hotKeyCombo)
	{
		try
		{
			foreach (var s in _monitoredKeys)
			{
				if (s.HotKeyCombo.IsSame(hotKeyCombo))
				{
					s.IsPressed = false;
				}
			}

			var hotKeyComboObservers = _monitoredKeys.Select(s => s.Observer).NotNull().Distinct();

			hotKeyComboObservers.ForEach(s => s.OnSystemWideHotKeyComboReleased(hotKeyCombo));
			HotKeyReleased?.Invoke(hotKeyCombo);

			Workflow.GetEvent<HotKeyComboReleased>().Publish(hotKeyCombo);
		}
		catch (Exception ex)
		{
			LogSessions.Main.LogException($"Failed to handle HotKeyReleased event for  hotKeyCombo={hotKeyCombo}", ex);
		}
	}

	/// <summary>
	/// Runs under the caller's lock. The combo is marked pressed before any handler runs, so later
	/// ticks do not treat it as a candidate again.
	/// </summary>
	private void ProcessHotKeyPressed(MonitoredHotKeyState monitored)
	{
		try
		{
			monitored.IsPressed = true;
			var hotKeyCombo = monitored.HotKeyCombo;
			HotKeyPressed?.Invoke(hotKeyCombo);

			var observers = _monitoredKeys
				.Where(k => k.HotKeyCombo.IsSame(hotKeyCombo))
				.Select(k => k.Observer)
				.NotNull().Distinct();
			foreach (var hotKeyComboObserver in observers)
			{
				hotKeyComboObserver.OnSystemWideHotKeyComboPressed(hotKeyCombo);
			}

			lock (_lockObject)
			{
				// we need to look into hk combos for intersection and reset the combo to make sure 
				// that the "real" remains the only one pressed hotKeyCombo. So the below code addresses
				// the issue with A, CTRL+A, SHIFT+CTRL+A hotKeys being set up, and every press results in the firing
				// of the combo with the most # of accepted keys.
				foreach (var monitoredKeyCombo in _monitoredKeys.NotEqual(monitored))
				{
					// the same HotKeyCombo may be monitored for multiple observers
					if (monitoredKeyCombo.HotKeyCombo.IsSame(hotKeyCombo))
					{
						// Sibling entries for the same combo are marked pressed so that they are
						// not fired again and are released together.
						monitoredKeyCombo.IsPressed = true;
					}
					else if (monitored.IntersectsWith(monitoredKeyCombo))
					{
						// If the keys intersecting the pool of keys constituting other hotKeyCombos, we need to cancel the monitoring of those
						// since we now clearly are engaged for another, longer hotKeyCombo
						monitoredKeyCombo.PressedKeys.Clear();
						// Resetting an overlapping combo's flag means it gets no release
						// notification for this press.
						monitoredKeyCombo.IsPressed = false;
					}
				}
			}
		}
		catch (Exception ex)
		{
			LogSessions.Main.LogException("Failed to process HotKeyPressedEvent", ex);
		}
	}

	private void OnSystemWideKeyDown(ModifierKeys modifierKeys, Key key)
	{
		HandleSystemWideKeyDown(modifierKeys, key, DateTime.Now);
	}

	private void OnSystemWideKeyUp(ModifierKeys modifierKeys, Key key)
	{
		HandleSystemWideKeyUp(modifierKeys, key, DateTime.Now);
	}

	/// <summary>
	/// The observer may be null here. Adding an entry does not start polling; StopOrStartIfRequired
	/// does that.
	/// </summary>
	public void AddHotKeyComboToMonitor(HotKeyCombo hotKeyCombo, IHotKeyComboObserver observer)
	{
		if (hotKeyCombo == null)
		{
			throw new ArgumentNullException(nameof(hotKeyCombo));
		}

		lock (_lockObject)
		{
			_monitoredKeys.Add(new MonitoredHotKeyState
			{
				HotKeyCombo = hotKeyCombo,
				Observer = observer
			});

			foreach (var key in hotKeyCombo.KeysSet.Keys)
			{
				_systemWideKeyMonitor.AddKeyToMonitor(key);
			}

			if (hotKeyCombo.Modifiers != ModifierKeys.None)
			{
				hotKeyCombo.EnumerateModifiers().ForEach(_systemWideKeyMonitor.AddModifierToMonitor);
			}
		}
	}

	/// <summary>
	/// Only entries matching both this observer reference and the combo are removed. A key or
	/// modifier is unregistered only when no remaining combo still uses it.
	/// </summary>
	public void RemoveHotKeyComboFromMonitoring(HotKeyCombo hotKeyCombo, IHotKeyComboObserver observer)
	{
		if (hotKeyCombo == null)
		{
			throw new ArgumentNullException(nameof(hotKeyCombo));
		}

		if (observer == null)
		{
			throw new ArgumentNullException(nameof(observer));
		}

		lock (_lockObject)
		{
			_monitoredKeys.RemoveAll(s => ReferenceEquals(s.Observer, observer) && s.HotKeyCombo.IsSame(hotKeyCombo));

			foreach (var key in hotKeyCombo.KeysSet.Keys)
			{
				if (!_monitoredKeys.Any(x => x.HotKeyCombo.KeysSet.Contains(key)))
				{
					_systemWideKeyMonitor.RemoveKeyFromMonitoring(key);
				}
			}

			foreach (var modifier in hotKeyCombo.EnumerateModifiers())
			{
				if (!_monitoredKeys.Any(x => x.HotKeyCombo.EnumerateModifiers().Contains(modifier)))
				{
					_systemWideKeyMonitor.RemoveModifierFromMonitoring(modifier);
				}
			}
		}
	}

	/// <summary>
	/// The underlying monitor is adjusted first. Polling runs only while at least one combo is
	/// registered.
	/// </summary>
	public void StopOrStartIfRequired()
	{
		lock (_lockObject)
		{
			_systemWideKeyMonitor.StopOrStartIfRequired();

			if (!IsRunning && _monitoredKeys.Count > 0)
			{
				Start();
			}
			else if (IsRunning && _monitoredKeys.Count == 0)
			{
				Stop();
			}
		}
	}

	public void Start()
	{
		if (!IsRunning)
		{
			IsRunning = true;
			_cts?.Dispose();
			_cts = new CancellationTokenSource();
			Task.Run(Loop);
		}
	}

	/// <summary>
	/// Cancelling wakes Loop's wait immediately; the old source stays in place until the next Start
	/// disposes it.
	/// </summary>
	public void Stop()
	{
		if (IsRunning)
		{
			_cts?.Cancel();
			IsRunning = false;
		}
	}

	/// <summary>
	/// Gives Task.Run a parameterless entry point. It reads _cts when the task runs, not when Start
	/// is called.
	/// </summary>
	private void Loop()
	{
		Loop(_cts.Token);
	}

	#endregion
	}
}
