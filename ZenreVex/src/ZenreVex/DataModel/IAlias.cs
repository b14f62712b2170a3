/*
 * Exposes the set of players behind an alias, each as a NicknameRoom.
 */
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    public interface IAlias
    {
        IEnumerable<NicknameRoom> Players { get; set; }
    }
}
