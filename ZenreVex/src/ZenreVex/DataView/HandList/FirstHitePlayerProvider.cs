/*
 * Turns the first player nickname that the wrapped players provider finds in a hand into a focused
 * player in that hand's room.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class FirstHitePlayerProvider : IFocusedPlayerProvider
	{
		private readonly IPlayersProvider _playersProvider;

		public FirstHitePlayerProvider(IPlayersProvider playersProvider)
		{
			_playersProvider = playersProvider;
		}

		public NicknameRoom GetFocusedPlayer(HandRecord hand)
		{
			var playerNickname = _playersProvider.GetFirstPlayerNickname(hand);
			if (playerNickname != null)
			{
				return new NicknameRoom() {Nickname = playerNickname, Room = hand.Room};
			}
			// When no nickname is found, this returns an empty pair instead of null, so callers
			// can read its fields without a null check.
			return new NicknameRoom();
		}
	}
}
