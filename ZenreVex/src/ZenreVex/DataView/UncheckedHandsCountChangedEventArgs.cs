/*
 * Carries the new unchecked hands count and the player it belongs to.
 */
using System;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class UncheckedHandsCountChangedEventArgs : EventArgs
    {
        public int UncheckedHandsCount;

        public PlayerAliasKey Player;
    }
}
