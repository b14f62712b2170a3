using System;
using System.Windows;

namespace Common
{
    /// <summary>
    /// Places windows near the mouse and keeps them inside the working area of the monitor under
    /// the mouse.
    /// </summary>
    public static class WindowPositionHelper
    {
        public static readonly DependencyProperty AdjustPositionToFitMonitorProperty =
            DependencyProperty.RegisterAttached("AdjustPositionToFitMonitor", typeof(bool), typeof(WindowPositionHelper),
                new PropertyMetadata(false, OnAdjustPositionToFitMonitorChanged));

        public static bool GetAdjustPositionToFitMonitor(DependencyObject obj) => (bool)obj.GetValue(AdjustPositionToFitMonitorProperty);

        /// <summary>While true, the window is moved back inside the monitor whenever its size changes.</summary>
        public static void SetAdjustPositionToFitMonitor(this DependencyObject obj, bool value) => obj.SetValue(AdjustPositionToFitMonitorProperty, value);

        private static void OnAdjustPositionToFitMonitorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Window window))
                return;
            window.SizeChanged -= OnSizeChanged;
            if ((bool)e.NewValue)
                window.SizeChanged += OnSizeChanged;
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            MoveWindowToFitMonitor((Window)sender);
        }

        /// <summary>Opens the window with its top-left corner at the mouse shifted by the offsets, inside the monitor.</summary>
        public static T SetToOpenNearMouseToFitMonitor<T>(this T window, double offsetX, double offsetY) where T : Window
        {
            var mouse = WorkingAreaProvider.GetMousePosition();
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = mouse.X + offsetX;
            window.Top = mouse.Y + offsetY;
            OnFirstLoaded(window, () => MoveWindowToFitMonitor(window));
            return window;
        }

        public static T SetOpenNearMouseToFitMonitor<T>(T window) where T : Window
        {
            return SetToOpenNearMouseToFitMonitor(window, 0, 0);
        }

        /// <summary>Opens the window centred on the mouse, inside the monitor.</summary>
        public static T SetOpenInCenterMouse<T>(this T window) where T : Window
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            OnFirstLoaded(window, () => MoveCenterToMouse(window));
            return window;
        }

        /// <summary>Centres the window on the mouse, then keeps it inside the monitor.</summary>
        public static void MoveCenterToMouse(Window window)
        {
            var mouse = WorkingAreaProvider.GetMousePosition();
            window.Left = mouse.X - window.ActualWidth / 2;
            window.Top = mouse.Y - window.ActualHeight / 2;
            MoveWindowToFitMonitor(window);
        }

        /// <summary>
        /// Moves the window so that it lies inside the working area of the monitor under the mouse;
        /// a window larger than the area keeps its top-left corner inside.
        /// </summary>
        public static void MoveWindowToFitMonitor(Window window)
        {
            var area = WorkingAreaProvider.GetMonitorAreaUnderMouse();
            var width = double.IsNaN(window.ActualWidth) || window.ActualWidth == 0 ? window.Width : window.ActualWidth;
            var height = double.IsNaN(window.ActualHeight) || window.ActualHeight == 0 ? window.Height : window.ActualHeight;
            if (double.IsNaN(width) || double.IsNaN(height))
                return;

            var left = double.IsNaN(window.Left) ? area.Left : window.Left;
            var top = double.IsNaN(window.Top) ? area.Top : window.Top;
            window.Left = Math.Max(area.Left, Math.Min(left, area.Right - width));
            window.Top = Math.Max(area.Top, Math.Min(top, area.Bottom - height));
        }

        /// <summary>Limits the window's height to the working area of the monitor under the mouse.</summary>
        public static T ReduceHeightToFitWorkingArea<T>(this T window) where T : Window
        {
            window.MaxHeight = WorkingAreaProvider.GetMonitorAreaUnderMouse().Height;
            return window;
        }

        private static void OnFirstLoaded(Window window, Action action)
        {
            RoutedEventHandler handler = null;
            handler = (s, e) =>
            {
                window.Loaded -= handler;
                action();
            };
            window.Loaded += handler;
        }
    }
}
