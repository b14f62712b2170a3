/*
 * Polls a target window on a background task every TICK_INTERVAL_MS and keeps a HUD HwndSource
 * aligned with it. Each tick compares the window's pixel rectangle and minimized state with the
 * previous tick's values. When they differ, it can move the HUD to cover the window plus the gaps,
 * and it raises size or move events with the rectangle converted by InDpiPixels. The loop ends
 * when the HUD source is disposed, which sets a flag through its Disposed event, or when the
 * target window disappears, after raising WindowClosed. All events are raised on the polling
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Common;
using Common.WinApiHelper;
using Gurock.SmartInspect;

namespace HudBase
{
    public class HudWindowPosTimer
    {
        /// <summary>
        /// The loop reads this on every tick, so a change takes effect at the next delay.
        /// </summary>
        public int TICK_INTERVAL_MS = 150;

        public event Action<HudWindowPosTimer, Rect> WindowSizeChanged = (e, s) => { };
        public event Action<HudWindowPosTimer, Rect> WindowMoved = (e, s) => { };
        public event Action<HudWindowPosTimer> WindowClosed = e => { };

        public HwndSource BaseHudHwndSource { get; set; }
        public IntPtr HWnd { get; set; }
        private readonly double _gapX;
        private readonly double _gapY;
        private readonly bool _autoFollowPosition;

        private bool _baseHudHwndSourceDisposed;
        /// <summary>
        /// A default Rect has zero width, so the first non-zero rectangle is only recorded, without
        /// moving the HUD or raising events.
        /// </summary>
        private Rect _prevWindowArea;
        private bool? _prevIsMinimized;

        public HudWindowPosTimer(HwndSource baseHudHwndSource, IntPtr hWnd, bool isInitialStateMinimized, double gapX = 0d, double gapY = 0d, bool autoFollowPosition = true)
        {
            _gapX = gapX;
            _gapY = gapY;
            _autoFollowPosition = autoFollowPosition;
            BaseHudHwndSource = baseHudHwndSource;
            HWnd = hWnd;

            baseHudHwndSource.Disposed += (s, e) => _baseHudHwndSourceDisposed = true;
            _prevIsMinimized = isInitialStateMinimized;
        }

        public void Start()
        {
            // Starts the polling loop on a thread-pool task. Exceptions are caught inside the
            // loop, so the task keeps running until it exits normally.
            System.Threading.Tasks.Task.Factory.StartNew(TimerThread);
        }

        private void TimerThread()
        {
            while (!_baseHudHwndSourceDisposed)
            {
                try
                {
                    if (!SafeNativeMethods.IsWindow(HWnd))
                    {
                        WindowClosed(this);
                        break;
                    }

                    var rect = SafeNativeMethods.GetWindowAreaInPixels(HWnd);
                    if (rect == null)
                    {
                        WindowClosed(this);
                        break;
                    }

                    bool isMinimized = SafeNativeMethods.IsIconic(HWnd);

                    if(_prevIsMinimized.HasValue)
                    {
                        // A change between minimized and restored raises WindowMoved even when the
                        // rectangle itself has not changed.
                        if(isMinimized != _prevIsMinimized)
                        {
                            WindowMoved?.Invoke(this, rect.Value.InDpiPixels());
                        }
                    }

                    // A zero-width reading skips the comparison and keeps the earlier area, so the
                    // next non-zero rectangle is compared with the last non-zero one.
                    if (!rect.Value.Width.IsAlmostZero(1e-05))
                    {
                        if (!_prevWindowArea.Width.IsAlmostZero(1e-05))
                        {
                            // The comparison uses a tolerance of 1.0, so sub-pixel jitter causes
                            // no move and no events.
                            if (!_prevWindowArea.IsAlmostEqual(rect.Value, 1.0))
                            {
                                if (_autoFollowPosition)
                                {
                                    // The gaps enlarge the HUD on every side. A window at (100,50)
                                    // sized 800x600 with gapX 10 and gapY 5 gives a HUD at (90,45)
                                    // sized 820x610.
                                    SafeNativeMethods.MoveWindow(BaseHudHwndSource.Handle, (int)(rect.Value.X - _gapX), (int)(rect.Value.Y - _gapY), (int)(rect.Value.Width + _gapX * 2.0), (int)(rect.Value.Height + _gapY * 2.0), true);
                                }

                                // Size and position are checked separately. A drag raises only
                                // WindowMoved, a resize from the right edge raises only
                                // WindowSizeChanged, and a resize from the top-left edge raises
                                // both.
                                if (!rect.Value.Width.IsAlmostEqual(_prevWindowArea.Width, 1.0) || !rect.Value.Height.IsAlmostEqual(_prevWindowArea.Height, 1.0))
                                {
                                    WindowSizeChanged(this, rect.Value.InDpiPixels());
                                }

                                if (!rect.Value.Left.IsAlmostEqual(_prevWindowArea.Left, 1.0) || !rect.Value.Top.IsAlmostEqual(_prevWindowArea.Top, 1.0))
                                {
                                    WindowMoved?.Invoke(this, rect.Value.InDpiPixels());
                                }
                            }
                        }

                        _prevWindowArea = rect.Value;
                    }

                    _prevIsMinimized = isMinimized;
                    System.Threading.Tasks.Task.Delay(TICK_INTERVAL_MS).Wait();
                }
                catch (Exception e)
                {
                    // An exception does not end the loop. It is logged, and the loop waits one
                    // interval before the next try.
                    Logger.Main.LogExceptionUnique("in HUD.timerThread", e, null, Level.Warning);
                    System.Threading.Tasks.Task.Delay(TICK_INTERVAL_MS).Wait();
                }
            }
        }
    }
}
