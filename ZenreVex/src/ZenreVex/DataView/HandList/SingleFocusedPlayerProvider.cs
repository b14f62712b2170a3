using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	/// <summary>
	/// Provides a single player as focused player
	/// </summary>
	public class SingleFocusedPlayerProvider : IFocusedPlayerProvider
	{
		private readonly NicknameRoom _player;

		/// <summary>
		/// The same player is returned for every hand, whatever hand is passed in.
		/// </summary>
		public SingleFocusedPlayerProvider(NicknameRoom player)
		{
			_player = player;
		}

		public NicknameRoom GetFocusedPlayer(HandRecord hand)
		{
			return _player;
		}
	}
}
