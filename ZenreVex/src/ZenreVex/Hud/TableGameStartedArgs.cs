using System;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The game that started, its room and table window, and the software that reported it.
    /// </summary>
    public class TableGameStartedArgs
    {
        public long GameNumber { get; }
        public Rooms Room { get; }
        public IntPtr TableHwnd { get; }
        public SideSoftware SideSoftware { get; }

        public TableGameStartedArgs(long gameNumber, Rooms room, IntPtr tableHwnd, SideSoftware sideSoftware)
        {
            GameNumber = gameNumber;
            Room = room;
            TableHwnd = tableHwnd;
            SideSoftware = sideSoftware;
        }
    }
}
