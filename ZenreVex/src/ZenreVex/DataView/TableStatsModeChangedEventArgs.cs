/*
 * Event data that says whether table stats mode was switched on or off.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class TableStatsModeChangedEventArgs : EventArgs
    {
        public bool IsTableStatsModeActivated;
    }
}
