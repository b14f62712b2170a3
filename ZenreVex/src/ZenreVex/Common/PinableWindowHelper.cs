/*
 * Lets a window be marked as pinable and then pinned by user interaction, so that a later close
 * request leaves it open. Turning on PinOnLeftClick or PinOnRightClick subscribes a shared handler
 * to the window's preview mouse-down event, and ToPinOnMoved registers a handler through
 * MovingHelper. Each handler sets IsPinned only while IsPinable is true, so a window must be made
 * pinable before a click or a move can pin it. Callers then use CloseIfNotPinned to close
 * transient windows and leave pinned ones open. The extension methods return the window so calls
 * can be chained.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public static class PinableWindowHelper
    {
        /// <summary>
        /// Gates every pin path: the three event handlers and PinIfPinable set IsPinned only while
        /// this is true. It defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsPinableProperty =
            DependencyProperty.RegisterAttached("IsPinable", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        /// <summary>
        /// Read by CloseIfNotPinned. Code in this class only ever sets it to true.
        /// </summary>
        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.RegisterAttached("IsPinned", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty PinOnRightClickProperty =
            DependencyProperty.RegisterAttached("PinOnRightClick", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false, PinOnRightClickPropertyChanged));

        /// <summary>
        /// Only windows may carry this property, because the cast fails for any other element. WPF
        /// calls this only when the value really changes, so setting true twice does not subscribe
        /// twice.
        /// </summary>
        private static void PinOnRightClickPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (Window) d;
            if ((bool) e.NewValue)
                window.PreviewMouseRightButtonDown += WindowOnMouseRightButtonDown;
            else
                window.PreviewMouseRightButtonDown -= WindowOnMouseRightButtonDown;
        }

        public static readonly DependencyProperty PinOnLeftClickProperty =
            DependencyProperty.RegisterAttached("PinOnLeftClick", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Mirrors the right-click callback for the left button, with the same Window-only rule.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (Window) d;
            if ((bool) e.NewValue)
                window.PreviewMouseLeftButtonDown += WindowOnMouseLeftButtonDown;
            else
                window.PreviewMouseLeftButtonDown -= WindowOnMouseLeftButtonDown;
        }

        public static bool GetIsPinable(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsPinableProperty);
        }

        public static void SetIsPinable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPinableProperty, value);
        }

        public static bool GetIsPinned(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsPinnedProperty);
        }

        public static void SetIsPinned(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPinnedProperty, value);
        }

        public static bool GetPinOnRightClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(PinOnRightClickProperty);
        }

        public static void SetPinOnRightClick(DependencyObject obj, bool value)
        {
            obj.SetValue(PinOnRightClickProperty, value);
        }

        public static bool GetPinOnLeftClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(PinOnLeftClickProperty);
        }

        /// <summary>
        /// A null target is ignored here, while the other setters pass it straight to SetValue.
        /// </summary>
        public static void SetPinOnLeftClick(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                return;
            }

            obj.SetValue(PinOnLeftClickProperty, value);
        }

        /// <summary>
        /// The left-click and right-click handlers are kept separate so each can be unsubscribed on
        /// its own.
        /// </summary>
        private static void WindowOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GetIsPinable((Window) sender))
                SetIsPinned((Window) sender, true);
        }

        private static void WindowOnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GetIsPinable((Window) sender))
                SetIsPinned((Window) sender, true);
        }

        private static void WindowOnMoved(object sender, MovingHelper.MovedEventArgs e)
        {
            if (GetIsPinable((Window) sender))
                SetIsPinned((Window) sender, true);
        }

        /// <summary>
        /// Returns the same window whether or not it was closed. If Close throws, the exception is
        /// logged and null is returned, so chained calls must allow for null.
        /// </summary>
        public static Window CloseIfNotPinned(this Window wnd)
        {
            try
            {
                if (!GetIsPinned(wnd))
                    wnd.Close();

                return wnd;
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in PinableWindowHelper.CloseIfNotPinned", ex);
                return null;
            }
        }

        /// <summary>
        /// Pins the window from code, following the same IsPinable rule as the event handlers.
        /// </summary>
        public static Window PinIfPinable(this Window wnd)
        {
            if (GetIsPinable(wnd))
                SetIsPinned(wnd, true);

            return wnd;
        }

        /// <summary>
        /// Sets both properties, so a right-click alone is enough to pin this window.
        /// </summary>
        public static T ToPinOnRightClick<T>(this T wnd) where T : Window
        {
            SetIsPinable(wnd, true);
            SetPinOnRightClick(wnd, true);
            return wnd;
        }

        /// <summary>
        /// The inner SetPinOnLeftClick(wnd, true) call has two arguments, so it resolves to the
        /// static setter and not back to this one-argument extension.
        /// </summary>
        public static T SetPinOnLeftClick<T>(this T wnd) where T : Window
        {
            if (wnd != null)
            {
                SetIsPinable(wnd, true);
                SetPinOnLeftClick(wnd, true);
            }

            return wnd;
        }

        /// <summary>
        /// Does not touch IsPinable. Passing false unsubscribes both click handlers.
        /// </summary>
        public static T ToPinOnMouseClick<T>(this T wnd, bool value = true) where T : Window
        {
            SetPinOnLeftClick(wnd, value);
            SetPinOnRightClick(wnd, value);
            return wnd;
        }

        /// <summary>
        /// Click and move handlers stay attached but have no effect while this is false. An
        /// IsPinned value that is already true stays true.
        /// </summary>
        public static T SetIsNotPinable<T>(this T wnd) where T : Window
        {
            SetIsPinable(wnd, false);
            return wnd;
        }

        /// <summary>
        /// Moves pin the window only if IsPinable is also set, because WindowOnMoved checks it.
        /// </summary>
        public static T ToPinOnMoved<T>(this T wnd, bool value = true) where T : Window
        {
            if (value)
            {
                MovingHelper.AddMovedHandler(wnd, WindowOnMoved);
            }
            else
            {
                MovingHelper.RemoveMovedHandler(wnd, WindowOnMoved);
            }

            return wnd;
        }

        /// <summary>
        /// Generic twin of the Window overload. On failure it logs the concrete window type and
        /// returns default(T), which is null.
        /// </summary>
        public static T CloseIfNotPinned<T>(this T wnd) where T : Window
        {
            try
            {
                if (!GetIsPinned(wnd))
                    wnd.Close();

                return wnd;
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException($"in PinableWindowHelper.CloseIfNotPinned<{typeof(T)}>()", ex);
                return default(T);
            }
        }
    }
}
