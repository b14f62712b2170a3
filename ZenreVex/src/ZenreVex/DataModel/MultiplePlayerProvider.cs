using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Hands on the players of an alias, in their order.
    /// </summary>
    public class MultiplePlayerProvider : IPlayersProvider
    {
        private readonly List<NicknameRoom> _players;

        public MultiplePlayerProvider(List<NicknameRoom> players)
        {
            _players = players;
        }

        public IEnumerable<NicknameRoom> GetPlayers() => _players;
    }
}
