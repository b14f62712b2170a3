/*
 * Tracks one table window's handle, telemetry and open period, and tests whether the table was
 * open at a given time.
 */
using System;
using ZenreVex.Hud;

namespace App.Hud.Display
{
    public class PlayedTable
    {
        public IntPtr Hwnd;
        public TableTelemetryData Telemetry;
        public DateTime StartTime;
        public DateTime EndTime;

        public bool IsOpenAt(DateTime time)
        {
            // Uses 10 ms of slack, so a table is open at its own StartTime and closed from its
            // EndTime on; a default EndTime means it is still open.
            if (StartTime.AddMilliseconds(-10) <= time)
                return EndTime == default(DateTime) || time < EndTime.AddMilliseconds(-10);
            return false;
        }
    }
}
