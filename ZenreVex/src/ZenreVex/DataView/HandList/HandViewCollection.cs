/*
 * Observable, scrollable collection of hand props that registers itself as the replayer list
 * provider on every item. It does this both for the starting values and for each item inserted
 * later. For the replayer it offers the current items as initial hands and an empty id list.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class HandViewCollection : ScrollableObservableCollection<HandViewProps> ,IReplayerHandListProvider
	{
		private readonly List<HandViewProps> _hands;

		public HandViewCollection(List<HandViewProps> values,
			SessionAdvanced log = null) : base(values,log)
		{
			_hands = values;

			foreach (var hand in values)
			{
				// Each starting item's context points back here, so opening the replayer from any
				// row can reach this collection.
				hand.Context.ReplayerHandListProvider = this;
			}
		}

		/// <summary>
		/// For right hand list in replayer
		/// </summary>
		public List<HandIdViewProps> GetReplayerHandList(HandRecord hand)
		{
			// Returns a new empty list on every call, so the replayer gets no hand-id list from
			// this collection.
			return new List<HandIdViewProps>();
		}

		public List<HandViewProps> GetReplayerInitialHands(HandRecord hand)
		{
			// A snapshot of the items present at call time; later inserts do not change the
			// returned list.
			return this.ToList();
		}

		protected override void InsertItem(int index, HandViewProps item)
		{
			base.InsertItem(index, item);
			// Runs after the base insert, so an added item points here just as the starting values
			// do.
			item.Context.ReplayerHandListProvider = this;
		}
	}
}
