using System.Linq;
using ZenreVex.Common;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public static class PlayersProviderExtensions
	{
		/// <summary>
		/// The nickname of the first provided player who sat in the hand's room and in the hand; null if none did.
		/// </summary>
		public static string GetFirstPlayerNickname(this IPlayersProvider playersProvider, HandRecord hand)
		{
			return playersProvider.GetPlayers().Where(p => p.Room == hand.Room).Select(p => p.Nickname).FirstOrDefault(n => hand.FindPlayer(n) != null);
		}
	}
}
