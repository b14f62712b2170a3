/*
 * WPF stacking panel that builds a hand view for each hand-props item and keeps its list of shown
 * hand ids in step with its children. Hands given to the constructor are added on the first Loaded
 * event, each one queued at background dispatcher priority. Inserting a hand may first fill in its
 * focused player from the context's filter. It then registers the panel as the hand's replayer
 * list provider and fades the new view in. The replayer's initial hands come from the constructor
 * list, not from what is currently shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Common;
using ZenreVex.Analyzing;
using ZenreVex.Common;
using ZenreVex.DataView.Controls;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	public class HandListViewManual : VirtualizingStackPanel, IReplayerHandListProvider
	{
		private readonly IEnumerable<HandViewProps> _hands;
		/// <summary>
		/// Hand ids in the same order as Children; InsertHand puts each id at the same index as its
		/// view.
		/// </summary>
		public List<int> ShownHandsIds = new List<int>();
		public const int OpacityAnimationDurationMs = 150;

		/// <summary>
		/// Leaves the hand list null and does not subscribe to Loaded, so no hands are added
		/// automatically.
		/// </summary>
		public HandListViewManual()
		{
		}

		public HandListViewManual(IEnumerable<HandViewProps> handViewDatas)
		{
			_hands = handViewDatas;
			Loaded += OnLoaded;
		}

		/// <summary>
		/// Queues AddHand at background priority and returns the operation, so callers can wait for
		/// it or chain after it.
		/// </summary>
		public DispatcherOperation AddHandInvoke(HandViewProps hand)
		{
			return DispatcherHelper.Invoke(() => AddHand(hand), DispatcherPriority.Background);
		}

		public DispatcherOperation InsertHandInvoke(int index, HandViewProps hand)
		{
			return DispatcherHelper.Invoke(() => InsertHand(index, hand), DispatcherPriority.Background);
		}

		public HandView AddHand(HandViewProps hand)
		{
			return InsertHand(Children.Count,hand);
		}

		public HandView InsertHand(int index, HandViewProps hand)
		{
			// Only hands with no focused player and a non-zero filter id get one worked out: the
			// first case the analyzer reports for the filter's check proxy.
			if (hand.PlayerInFocus == null && hand.Context.FilterId != 0)
			{
				FilterCheckProxy proxy = Workflow.Get<FilterCheckProxyProvider>().GetProxy(hand.Context.FilterId);

				if (proxy != null)
				{
					hand.PlayerInFocus =  new HandAnalyzer(hand.Hand).CheckCases(proxy)?.FirstOrDefault();
				}
			}

			// Set for every inserted hand, so the replayer asks this panel for its hand list.
			hand.Context.ReplayerHandListProvider = this;

			// Starts fully transparent; the Loaded handler below animates the view to opacity 1
			// over 150 ms and holds that end value.
			var handView = new HandView(hand) {Opacity = 0};
			Children.Insert(index, handView);
			// The separator is shown whenever the panel already held another hand before this
			// insert.
			if (Children.Count > 1)
			{
				handView.ShowSeparator();
			}

			handView.Loaded += (hv, args) =>
			{
				handView.AnimateOpacity(1, OpacityAnimationDurationMs, null, FillBehavior.HoldEnd);
			};

			ShownHandsIds.Insert(index,hand.Hand.HandId);
			return handView;
		}
		

		/// <summary>
		/// For right hand list in replayer
		/// </summary>
		public List<HandIdViewProps> GetReplayerHandList(HandRecord hand)
		{
			return new List<HandIdViewProps>();
		}

		public List<HandViewProps> GetReplayerInitialHands(HandRecord hand)
		{
			// Returns a copy of the constructor list, or an empty list when the parameterless
			// constructor was used.
			return _hands?.ToList() ?? new List<HandViewProps>();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribes first, so loading the panel again does not add the same hands a second
			// time.
			Loaded -= OnLoaded;
			_hands.ForEach(h => AddHandInvoke(h));
		}
	}
}
