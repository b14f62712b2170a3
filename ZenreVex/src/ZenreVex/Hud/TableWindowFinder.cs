using System;
using System.Linq;
using App.Hud.Display;
using Common.WinApiHelper;
using HandModels;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Finds the poker client window of a hand's table: the top-level window whose title contains
    /// the table name. IntPtr.Zero when the hand has no table name or no window shows it.
    /// </summary>
    public class TableWindowFinder : IConverter2
    {
        public IntPtr Convert(HandRecord hand)
        {
            string tableName = hand?.TableName;
            if (string.IsNullOrEmpty(tableName))
                return IntPtr.Zero;

            // With no parent the child enumeration runs over the top-level windows.
            return SafeNativeMethods.FindChildWindows(IntPtr.Zero)
                .FirstOrDefault(h => SafeNativeMethods.GetWindowTitle(h)?.Contains(tableName) == true);
        }
    }
}
