/*
 * Shows a HUD as an HwndSource over a target window, records it in the shared HwndSources list,
 * and starts a HudWindowPosTimer that polls the target and re-raises its size, move and close
 * changes as this class's events, keyed by the target handle. Every access to HwndSources locks on
 * the list itself. An entry leaves the list when its source is disposed or when the timer reports
 * that the target window is gone. CloseAllHuds disposes each registered source, and each disposal
 * removes its entry through the Disposed handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Common;
using Common.WinApiHelper;
using Gurock.SmartInspect;

namespace HudBase
{
	public class HudBaseController
	{
		/// <summary>
		/// Each event starts with an empty delegate, so it can be raised without a null check even
		/// when nobody has subscribed.
		/// </summary>
		public event Action<IntPtr> WindowSizeChanged = e => { };
		public event Action<IntPtr> WindowMoved = e => { };
		public event Action<IntPtr> WindowClosed = e => { };

		public List<HwndSource> HwndSources = new();

		public HwndSource ShowHudBaseOnWindow(IntPtr hWnd, Visual childVisual, Rect hudArea, double gapX = 0d, double gapY = 0d, bool autoFollowPosition = true)
		{
			if (hWnd == IntPtr.Zero)
			{
				throw new ArgumentException("hWnd can not be zero in ShowHudBaseOnWindow");
			}

			// Every failure, whether a bad window, a null area, a null source or a thrown
			// exception, is logged as a warning and returns null, so callers must check the
			// result.
			try
			{
				if (!SafeNativeMethods.IsWindow(hWnd))
				{
					Logger.Main.LogErrorUnqiue($"Can't show HUD because IsWindow(hWnd = {hWnd}) returned false in ShowHudBaseOnWindow", "hudbase", Level.Warning);
					return null;
				}

				var area = SafeNativeMethods.GetWindowAreaInPixels(hWnd);
				if (area == null)
				{
					Logger.Main.LogErrorUnqiue(string.Format("Can't show HUD for window \"{1}\" with hwnd = {2} with win32errorCode = {0} because WinApiHelper.GetWindowArea() returned null", SafeNativeMethods.GetLastError(), SafeNativeMethods.GetWindowTitle(hWnd), hWnd), "hudbase", Level.Warning);
					return null;
				}

				HwndSource baseHudHwndSource = HwndSourceHelper.CreateHwndSource((int)hudArea.Left, (int)hudArea.Top, (int)hudArea.Width, (int)hudArea.Height, hWnd, childVisual, out var hudBaseIsInitiallyMinimized);
				if (baseHudHwndSource == null)
				{
					Logger.Main.LogErrorUnqiue($"Can't show HUD because HwndSourceHelper.CreateHwndSource returned null in ShowHudBaseOnWindow with the lastWin32Error = {SafeNativeMethods.GetLastError()}", "hudbase", Level.Warning);
					return null;
				}

				// The source is registered before the timer starts, so a close reported on the
				// first tick finds the entry to remove.
				lock (HwndSources)
				{
					HwndSources.Add(baseHudHwndSource);
				}


				HudWindowPosTimer timer = new(baseHudHwndSource, hWnd, hudBaseIsInitiallyMinimized, gapX, gapY, autoFollowPosition);
				timer.WindowSizeChanged += (timer, rect) => WindowSizeChanged(timer.HWnd);
				timer.WindowClosed += OnWindowClosed;
				timer.WindowMoved += (timer, rect) => WindowMoved(timer.HWnd);
				timer.Start();

				// Disposing the source anywhere else also removes it from HwndSources, and the
				// timer's own Disposed handler ends its polling loop.
				baseHudHwndSource.Disposed += OnHwndSourceDisposed;

				return baseHudHwndSource;
			}
			catch (Exception e)
			{
				Logger.Main.LogExceptionUnique("in ShowHudBaseOnWindow", e, null, Level.Warning);
				return null;
			}
		}

		private void OnHwndSourceDisposed(object sender, EventArgs e)
		{
			lock (HwndSources)
			{
				HwndSources.RemoveIfExists(sender.Cast<HwndSource>());
			}
		}

		public void CloseAllHuds()
		{
			lock (HwndSources)
			{
				// A copy is enumerated because each Dispose raises Disposed, and that handler
				// removes the entry from HwndSources. The lock is re-entrant on the same thread,
				// so the handler's nested lock does not block.
				new List<HwndSource>(HwndSources).ForEach(x => x.Dispose());
			}
		}

		/// <summary>
		/// Runs on the timer's polling thread. Dispose is posted to the dispatcher from Workflow
		/// because an HwndSource must be disposed on the thread that owns it. The later Disposed
		/// callback calls RemoveIfExists again, which tolerates the entry already being gone.
		/// </summary>
		private void OnWindowClosed(HudWindowPosTimer timer)
		{
			lock (HwndSources)
			{
				HwndSources.RemoveIfExists(timer.BaseHudHwndSource);
			}

			Dispatcher mainThreadDispatcher = Workflow.Get<Dispatcher>();
			mainThreadDispatcher.BeginInvoke(new Action(() => timer.BaseHudHwndSource.Dispose()));

			WindowClosed(timer.HWnd);
		}
	}
}
