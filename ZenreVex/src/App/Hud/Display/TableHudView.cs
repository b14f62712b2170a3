using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Common;
using Common.WinApiHelper;
using Gurock.SmartInspect;
using ZenreVex.DataView;
using ZenreVex.Hud;
using HandModels;
using HudBase;
using HudViews;
using MaterialBrataRo;

namespace App.Hud.Display
{
    /// <summary>
    /// Overlay for one table window: builds the statistics visual tree, hosts it on a window placed
    /// over the table's client area, and follows the table's move, resize and close events.
    /// </summary>
    public sealed class TableHudView : IDisposable
    {
        SessionAdvanced AciveSession;

        private FrameworkElement _baseFramework;
        public IntPtr tableHandle;
        private PlayerHud _hudData;
        private HudViewLogical _hudViewLogical;
        public HwndSource hudWindowSource;
        public bool isHudShown;
        public HudBaseController WindowController = Workflow.Get<HudBaseController>();

        Grid _mainControl;

        public HudViewLogical GetLogicalView()
        {
            return _hudViewLogical;
        }

        private void SetLogicalView(HudViewLogical value)
        {
            _hudViewLogical = value;
        }

        /// <summary>
        /// Preconditions: hudData non-null with a non-zero window handle, and hudViewLogical
        /// non-null. If the table's client area cannot be read, this returns before any window is
        /// created or events are subscribed, so isHudShown stays false and the update handlers do
        /// nothing.
        /// </summary>
        public void ShowHud(
            HudViewLogical hudViewLogical,
            PlayerHud hudData,
            SessionAdvanced activeSession)
        {
            var sw = Stopwatch.StartNew();
            // hudData.Table is read here before the null check on hudData below, so a null hudData
            // fails at this line with NullReferenceException rather than ArgumentNullException.
            if (hudData.Table != null)
                activeSession.EnterMethod(
                    $"TableHudView.ctstr, gamenumber={hudData.Table.GameNumber}{(hudData.MessageSequence != null ? $", #{hudData.MessageSequence.IndexOverall}" : "")}");
            else
                activeSession.EnterMethod("TableHudView.ctstr");

            if (hudData == null)
                throw new ArgumentNullException(nameof(hudData));
            if (hudData.WindowHandle == IntPtr.Zero)
                throw new ArgumentNullException("TableHwnd");
            AciveSession = activeSession;
            tableHandle = hudData.WindowHandle;
            _hudData = hudData;

            SetLogicalView(hudViewLogical ?? throw new ArgumentNullException(nameof(hudViewLogical)));

            // The grid wraps the built tree so that later rebuilds can swap the tree in and out
            // while the hosted window keeps the same root element.
            _mainControl = new Grid();
            _baseFramework = ManualTreeHelper.BuildVisualTree(null, hudViewLogical, null);
            _mainControl.Children.Add(_baseFramework);
            _baseFramework.HorizontalAlignment = HorizontalAlignment.Stretch;
            _baseFramework.VerticalAlignment = VerticalAlignment.Stretch;

            var options = GetHudPlacement();
            if (options == null)
                return;

            hudWindowSource = WindowController.ShowHudBaseOnWindow(hudData.WindowHandle, _mainControl,
                options.ScaledArea2, options.ScaledMarginX, options.ScaledMarginY, false);

            // Only a real native handle marks the overlay as shown; the hand handlers check this
            // flag.
            if (hudWindowSource != null && hudWindowSource.Handle != IntPtr.Zero)
                isHudShown = true;

            // Sizing runs once after the window exists, because UpdateWindowPosition needs
            // hudWindowSource.Handle.
            UpdateViewSize(false);
            if (hudViewLogical.StatisticsContext?.AutoHud != null)
                hudViewLogical.StatisticsContext.AutoHud.Init(hudData);

            // обработка событий
            WindowController.WindowSizeChanged += OnWindowSizeChanged;
            WindowController.WindowMoved += OnTableMoved;
            WindowController.WindowClosed += OnWindowClosed;

            sw.Stop();
            activeSession.LeaveMethod($"TableHudView.ctstr, {sw.ElapsedMilliseconds}ms");
        }

        /// <summary>
        /// Replaces the whole visual tree for a new hand. Failures are logged, not rethrown, so one
        /// bad hand cannot break the caller's loop.
        /// </summary>
        public void HandleNewHandReceived(HudViewLogical hudViewLogical, PlayerHud hudData, Func<bool> groupBoxProvider)
        {
            if (!isHudShown)
                return;

            var sw = Stopwatch.StartNew();
            AciveSession.EnterMethod($"TableHudView.OnNewHandReceived, gamenumber={hudData.Table?.GameNumber}");
            ZenreVex.Common.LogSessions.Main.IncCounter("OnNewHandReceived");

            try
            {
                // The old tree is removed first; BuildVisualTree is given _mainControl here,
                // unlike in ShowHud where the tree is added by hand.
                _mainControl.Children.Remove(_baseFramework);

                _hudData = hudData;
                SetLogicalView(hudViewLogical);

                _baseFramework = ManualTreeHelper.BuildVisualTree(_mainControl, hudViewLogical, groupBoxProvider);

                UpdateViewSize(false);

                if (hudViewLogical.StatisticsContext?.AutoHud != null)
                    hudViewLogical.StatisticsContext.AutoHud.Init(hudData);
            }
            catch (Exception ex)
            {
                AciveSession.LogException($"in TableHudView.OnNewHandReceived, tableHwnd={hudData.WindowHandle}, gamenumber={hudData.Table?.GameNumber}", ex);
            }
            sw.Stop();
            AciveSession.LeaveMethod($"TableHudView.OnNewHandReceived, {sw.ElapsedMilliseconds}ms");
        }

        /// <summary>
        /// Refreshes the existing tree in place without rebuilding it. Does nothing until the
        /// overlay has been shown.
        /// </summary>
        public void HandleHandUpdate(Func<bool> groupBoxProvider)
        {
            if (!isHudShown)
                return;
            var sw = Stopwatch.StartNew();
            AciveSession.EnterMethod($"TableHudView.OnHandUpdate, gameNumber={_hudData.Table?.GameNumber}");
            ZenreVex.Common.LogSessions.Main.IncCounter("OnHandUpdate");

            try
            {
                ManualTreeHelper.UpdateVisualTree(GetLogicalView(), groupBoxProvider);
            }
            catch (Exception ex)
            {
                AciveSession.LogException($"in TableHudView.OnHandUpdate, tableHwnd={tableHandle}, gamenumber={_hudData.Table?.GameNumber}", ex);
            }
            sw.Stop();
            AciveSession.LeaveMethod($"TableHudView.OnHandUpdate, {sw.ElapsedMilliseconds}ms");
        }


        /// <summary>
        /// Returns null when the table's client area cannot be read. For replayer hands, the area
        /// is narrowed to the replayed hand's size before the overlay geometry is computed.
        /// </summary>
        public ScaledArea GetHudPlacement()
        {
            var hudWindowArea = SafeNativeMethods.GetClientArea(tableHandle);
            if (hudWindowArea == null)
                return null;
            if (_hudData.Sources == HandSources.Replayer)
                hudWindowArea = ComputeHudBounds(hudWindowArea.Value,
                    _hudData.Replayer.CurrentHand.ReplayerSize);
            return HudGeometry.GetHudArea(hudWindowArea.Value);
        }


        /// <summary>
        /// doCalcSeats is true only on resize, so seat positions are recalculated only when the
        /// table size actually changes, not on the first show or a new hand.
        /// </summary>
        public void UpdateViewSize(bool doCalcSeats = false)
        {
            try
            {
                if (_hudData == null)
                    return;
                var hudWindowArea = SafeNativeMethods.GetClientArea(tableHandle);
                AciveSession.LogObjectValue("tableWindowArea", hudWindowArea);
                if (hudWindowArea != null)
                {
                    if (_hudData.Sources == HandSources.Replayer)
                        hudWindowArea = ComputeHudBounds(hudWindowArea.Value,
                            _hudData.Replayer.CurrentHand.ReplayerSize);

                    var options = HudGeometry.GetHudArea(hudWindowArea.Value);

                    // The grid is laid out at the prescaled size and then scaled by the transform;
                    // for example, a prescaled width of 800 with ScaleX 1.5 gives 1200 on screen.
                    _mainControl.Width = options.PrescaledArea.Width;
                    _mainControl.Height = options.PrescaledArea.Height;
                    _mainControl.LayoutTransform = new ScaleTransform(options.ScaleX, options.ScaleY);

                    UpdateWindowPosition();

                    if (doCalcSeats)
                        GetLogicalView().OnTableSizeChanged(options);
                }
            }
            catch (Exception ex)
            {
                AciveSession.LogExceptionUnique("in TableHudController.SetHudViewSize", ex, null, Level.Warning);
            }
        }

        /// <summary>
        /// Moves the hosted window to the table's current area. Coordinates are converted from
        /// DPI-independent units to device pixels, because MoveWindow takes raw pixels.
        /// </summary>
        public void UpdateWindowPosition()
        {
            try
            {
                var hudWindowArea = SafeNativeMethods.GetClientArea(tableHandle);
                if (hudWindowArea != null && _hudData != null)
                {
                    if (_hudData.Sources == HandSources.Replayer)
                        hudWindowArea = ComputeHudBounds(hudWindowArea.Value,
                            _hudData.Replayer.CurrentHand.ReplayerSize);

                    var options = HudGeometry.GetHudArea(hudWindowArea.Value);

                    SafeNativeMethods.MoveWindow(hudWindowSource.Handle,
                        ((int)options.ScaledArea2.Left).FromDpiPixelsToPixels(),
                        ((int)options.ScaledArea2.Top).FromDpiPixelsToPixels(),
                        ((int)options.ScaledArea2.Width).FromDpiPixelsToPixels(),
                        ((int)options.ScaledArea2.Height).FromDpiPixelsToPixels(), true);
                }
            }
            catch (Exception ex)
            {
                AciveSession?.LogExceptionUnique("in TableHudController.SetHudViewSize", ex, null, Level.Warning);
            }
        }

        /// <summary>
        /// Offsets the table's area by the shadow margin on both axes, plus a further 30 units
        /// vertically, and takes the size from the hand instead of from the table.
        /// </summary>
        public static Rect ComputeHudBounds(Rect tableArea,
            Size handSize)
        {
            return new Rect(tableArea.Left + MaterialWindow.ShadowMarginShift,
                tableArea.Top + MaterialWindow.ShadowMarginShift + 30, handSize.Width, handSize.Height);
        }

        public void OnTableMoved(IntPtr handle)
        {
            if (handle == tableHandle)
            {
                AciveSession.LogVerbose($"Table {handle} moved");
                // Window events can arrive off the UI thread, so the work is marshalled to the
                // dispatcher before WPF objects are touched.
                ZenreVex.Common.DispatcherHelper.InvokeIfNotSTA(UpdateWindowPosition, DispatcherPriority.Normal);
            }
        }

        void OnWindowSizeChanged(IntPtr handle)
        {
            if (handle == tableHandle)
            {
                AciveSession.LogVerbose($"Table {handle} resized");
                ZenreVex.Common.DispatcherHelper.InvokeIfNotSTA(OnResized, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Only unsubscribes; the hosted window and state are released by Dispose.
        /// </summary>
        void OnWindowClosed(IntPtr handle)
        {
            if (handle == tableHandle)
            {
                AciveSession.LogVerbose($"Table {handle} closed");
                if (WindowController != null)
                {
                    WindowController.WindowSizeChanged -= OnWindowSizeChanged;
                    WindowController.WindowMoved -= OnTableMoved;
                    WindowController.WindowClosed -= OnWindowClosed;
                }
            }
        }

        private void OnResized()
        {
            UpdateViewSize(true);
        }


        /// <summary>
        /// Safe to call more than once. Afterwards isHudShown is false, so the hand handlers return
        /// early.
        /// </summary>
        public void Dispose()
        {
            hudWindowSource?.Dispose();
            _baseFramework = null;
            SetLogicalView(null);
            _hudData = null;
            isHudShown = false;
        }
    }
}
