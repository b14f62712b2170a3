/*
 * Typed publish–subscribe hub for data-change notifications. Handlers register under a key of data
 * id, player alias and game type range, and are held as WeakDelegate. Derived classes call
 * OnDataChanged, which invokes each handler stored under exactly that key and drops any reported
 * dead. NicknameRoom overloads convert to single-player alias keys, so both overloads share one
 * key space.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class PlayerDataEventAggregator<T>
	{
		protected readonly Dictionary<DataKey, List<WeakDelegate>> Subscribers = new Dictionary<DataKey, List<WeakDelegate>>();

		public void Subscribe(int dataId, NicknameRoom player, GameTypesRange gameTypesRange, System.Action<T> action)
		{
			Subscribe(dataId, PlayerAliasKey.FromSinglePlayer(player), gameTypesRange, action);
		}

		public void Subscribe(int dataId, PlayerAliasKey player, GameTypesRange gameTypesRange, System.Action<T> action)
		{
			// DataKey is a struct, so keys compare by their three fields and equal triples share
			// one list; subscribing the same action twice adds two entries.
			Subscribers.AddOrAddToList(new DataKey{Dataid = dataId, Player = player, GameTypesRange = gameTypesRange}, new WeakDelegate(action));
		}

		protected void OnDataChanged(NicknameRoom player, int dataId, GameTypesRange gameTypesRange, T dataObject)
		{
			OnDataChanged(PlayerAliasKey.FromSinglePlayer(player), dataId, gameTypesRange, dataObject);
		}

		protected void OnDataChanged(PlayerAliasKey player, int dataId, GameTypesRange gameTypesRange, T dataObject)
		{
			var key = new DataKey { Player = player, Dataid = dataId, GameTypesRange = gameTypesRange };
			var isAlive = false;
			if (Subscribers.TryGetValue(key, out var list))
			{
				// Iterating a copy lets dead delegates be removed from the real list inside the
				// loop. Each Invoke sets isAlive afresh through its out parameter.
				foreach (var weakDelegate in list.ToList())
				{
					weakDelegate.Invoke(out isAlive, new object[] { dataObject });

					if (!isAlive)
					{
						list.Remove(weakDelegate);
					}
				}
			}

		}

		protected struct DataKey
		{
			public int Dataid;
			public PlayerAliasKey Player;
			public GameTypesRange GameTypesRange;
		}
	}
}
