/*
 * Supplies a players list holding exactly one nickname-and-room pair, built either directly or
 * from a nickname plus room, and yielded lazily on each enumeration.
 */
using System.Collections.Generic;
using ZenreVex.Analyzing;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView.Controls
{
	public class SinglePlayerProvider : IPlayersProvider
	{
		private readonly NicknameRoom _player;


		public SinglePlayerProvider(string nickname, Rooms room) : this(nickname.ToNicknameRoom(room))
		{
		}

		public SinglePlayerProvider(NicknameRoom player)
		{
			_player = player;
		}

		public IEnumerable<NicknameRoom> GetPlayers()
		{
			yield return _player;
		}
	}
}
