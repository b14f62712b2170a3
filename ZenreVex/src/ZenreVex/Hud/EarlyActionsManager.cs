/*
 * Holds back Action and Deal messages whose game has not started yet. A StartHand marks its game
 * started, hands back that game's buffered messages (null if none) and returns true. Any other
 * message returns true once its game has started; before that it is buffered and false tells the
 * caller to hold it.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Hud
{
	public class EarlyActionsManager
	{
		private static Dictionary<long, List<IDynamicMessageData>> pendingActions = new Dictionary<long, List<IDynamicMessageData>>();
		private static HashSet<long> startedGames = new HashSet<long>();

		public static bool OnMessageReceived(IDynamicMessageData data, out List<IDynamicMessageData> earlyActions)
		{
			if (data.Type == DynamicMessageTypes.StartHand)
			{
				startedGames.Add(data.GameNumber);

				if (pendingActions.TryGetValue(data.GameNumber, out earlyActions))
				{
					pendingActions.Remove(data.GameNumber);
					return true;
				}

				return true;
			}
			
			earlyActions = null;
			if (!startedGames.Contains(data.GameNumber))
			{
				pendingActions.AddOrAddToList(data.GameNumber, data);
				return false;
			}
			
			return true;
		}
	}
}
