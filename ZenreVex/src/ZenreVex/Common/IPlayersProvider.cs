/*
 * Supplies a sequence of players, each a NicknameRoom value.
 */
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public interface IPlayersProvider
    {
        IEnumerable<NicknameRoom> GetPlayers();
    }
}
