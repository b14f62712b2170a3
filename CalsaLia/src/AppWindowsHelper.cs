using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CalsaLia
{
    /// <summary>
    /// The application's open windows.
    /// </summary>
    public static class AppWindowsHelper
    {
        public static IEnumerable<Window> FindWindows(Func<Window, bool> predicate)
        {
            return Application.Current.Windows.OfType<Window>().Where(predicate).ToList();
        }
    }
}
