/*
 * Untyped change hub whose subscribers pass a subject, held only through a WeakReference, and an
 * action that receives that subject cast back to T. A change fans out to the originating game type
 * range and to each parent range reported by ConfigGameTypes. A subscriber on a broader range
 * therefore also hears changes made to a narrower one. Entries whose subject has been collected
 * are removed during the next notification for their key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class PlayerDataEventAggregator
	{
		private object syncRoot = new object();
		protected readonly Dictionary<DataKey, List<SubjectAction>> Subscribers = new Dictionary<DataKey, List<SubjectAction>>();

		public void Subscribe<T>(int dataId, PlayerAliasKey player, GameTypesRange gameTypesRange, T subject, Action<T> action)
		{
			lock (syncRoot)
			{
				// The wrapper casts the stored object back to T when it is invoked, so the action
				// always receives the subject it was registered with.
				Subscribers.AddOrAddToList(new DataKey {Dataid = dataId, Player = player, GameTypesRange = gameTypesRange}, new SubjectAction(subject, o => action((T) o)));
			}
		} 

		protected void OnDataChanged(PlayerAliasKey player, int dataId, GameTypesRange originGameTypesRange)
		{
			// Union drops duplicates, so a range that is both the origin and one of its parents is
			// notified only once per call.
			foreach (var gameTypeRange in originGameTypesRange.ToIEnumerableWithSingleItem().Union(ConfigGameTypes.I.GetParentGametypes(originGameTypesRange)))
			{
				var key = new DataKey {Player = player, Dataid = dataId, GameTypesRange = gameTypeRange};
				if (Subscribers.TryGetValue(key, out var list))
				{
					foreach (var subject in list.ToList())
					{
						// Copying Target into a local holds a strong reference, so the subject
						// cannot be collected between the null check and the action call.
						var subjectToken = subject.SubjectWeakReference.Target;
						if (subjectToken == null)
						{
							list.Remove(subject);
							continue;
						}

						subject.Action(subjectToken);
					}
				}
			}
		}

		protected struct SubjectAction
		{
			public WeakReference SubjectWeakReference;
			public Action<object> Action;

			public SubjectAction(object subject, Action<object> action)
			{
				this.SubjectWeakReference = new WeakReference(subject);
				this.Action = action;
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
