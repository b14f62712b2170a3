using System;

namespace App.Hud.Display
{
    /// <summary>
    /// Identifies a table by window handle; IsZoom marks pooled tables, for which per-table stats
    /// are not supported.
    /// </summary>
    public class TableKey
    {
        public IntPtr Handle;
        public bool IsZoom;
    }
}
