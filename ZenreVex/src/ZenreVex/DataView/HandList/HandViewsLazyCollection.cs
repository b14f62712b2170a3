/*
 * Lazy, scrollable collection keyed by hand ids that loads full hand props from the database only
 * when an item is needed. Every id entry's context is pointed here at construction, so the
 * replayer can ask this collection for the full id list or for the props loaded so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.Database;
using ZenreVex.DataView.Controls;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	/// <summary>
	/// Provides lazy loading for hands.
	/// Can also provide initial hands for right hand list in replayer.
	/// </summary>
	public class HandViewsLazyCollection : ScrollableLazyObservableCollection<HandIdViewProps,HandViewProps>,IReplayerHandListProvider
	{
		private readonly List<HandIdViewProps> _hands;

		/// <summary>
		/// The id list is kept as given, not copied, and the replayer later receives this same
		/// list.
		/// </summary>
		public HandViewsLazyCollection(List<HandIdViewProps> handIds, List<HandViewProps> initialValues = null,
			SessionAdvanced log = null) : base(handIds, initialValues, log)
		{
			_hands = handIds;

			foreach (var hand in handIds)
			{
				// Registration happens on the id entries, whose contexts later carry over into the
				// loaded hand props.
				hand.Context.ReplayerHandListProvider = this;
			}
		}

		

		/// <summary>
		/// Throws for a null entry; for an id that the database does not return, it gives null
		/// instead of props.
		/// </summary>
		public override HandViewProps LoadItem(HandIdViewProps handIdViewProps)
		{
			if (handIdViewProps == null)
				throw new ArgumentNullException(nameof(handIdViewProps));

			var hand = HandsFromDatabaseProvider.GetHand(handIdViewProps.HandId);
			if (hand == null)
				return null;

			// Builds display props from the id entry's own settings and the loaded hand.
			return handIdViewProps.ToHandViewProps(hand);
		}

		/// <summary>
		/// For right hand list in replayer
		/// </summary>
		public List<HandIdViewProps> GetReplayerHandList(HandRecord hand)
		{
			// Returns every id known to the collection, whether or not it has been loaded yet.
			return _hands;
		}

		public List<HandViewProps> GetReplayerInitialHands(HandRecord hand)
		{
			// Only the items present in the collection when this is called.
			return this.ToList();
		}
	}
}
