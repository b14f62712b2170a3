using System;
using System.Windows;

namespace Common
{
    /// <summary>Builder-style setters for what a window does when it closes.</summary>
    public static class WindowExtensions
    {
        /// <summary>Runs the action (a forced garbage collection) after the window has closed.</summary>
        public static T TopMost<T>(this T window, bool topmost) where T : Window
        {
            window.Topmost = topmost;
            return window;
        }

        public static T ToForceGCOnClosed<T>(this T window, Action collect) where T : Window
        {
            window.Closed += (s, e) => collect();
            return window;
        }

        /// <summary>Disposes the window's DataContext, when it is disposable, after the window has closed.</summary>
        public static T DisposeDataContextOnClosed<T>(this T window) where T : Window
        {
            window.Closed += (s, e) => (window.DataContext as IDisposable)?.Dispose();
            return window;
        }
    }
}
