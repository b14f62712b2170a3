/*
 * Lets a hand plot window step forward and back through a list of hands, and opens that window for
 * a chosen hand. HandPlotService picks one of two navigation providers. For a marked-hands list it
 * keeps the HandRecord objects themselves. Otherwise it keeps only hand ids, and the lazy provider
 * fetches each hand from a HandsCache when the user moves to it. NextHand and PreviousHand move a
 * shared current index before reading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.Common;
using ZenreVex.DataView.Controls;
using dalbeRel;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess;
using HandModels;
using ProtoBuf;

#pragma warning disable 612, 618

namespace ZenreVex.DataView
{
	public class HandPlotNavigationProvider : IHandPlotNavigationProvider
	{
		private readonly List<HandRecord> m_hands;
		private int m_currentIndex;

		public HandPlotNavigationProvider(List<HandRecord> hands, int currentIndex)
		{
			m_hands = hands;
			m_currentIndex = currentIndex;
		}

		public HandRecord NextHand()
		{
			if (!HasNextHand())
			{
				throw new InvalidOperationException("No next hand");
			}

			m_currentIndex++;
			return m_hands[m_currentIndex];
		}

		public HandRecord PreviousHand()
		{
			m_currentIndex--;
			return m_hands[m_currentIndex];
		}

		public bool HasNextHand()
		{
			// True while at least one item follows the current index; with 3 hands and index 2, 2
			// + 1 < 3 is false.
			return m_currentIndex + 1 < m_hands.Count;
		}

		public bool HasPreviousHand()
		{
			return m_currentIndex > 0;
		}
	}


	public class HandPlotNavigationProviderLazy : IHandPlotNavigationProvider
	{
		private readonly IHandsProvider m_handsProvider;
		private readonly List<int> m_handsIds;
		private int m_currentIndex;

		public HandPlotNavigationProviderLazy(List<int> handsIds, int currentIndex, IHandsProvider handsProvider)
		{
			if (handsProvider == null) {
				throw new ArgumentNullException(nameof(handsProvider));
			}

			m_handsIds = handsIds ?? throw new ArgumentNullException(nameof(handsIds));
			// Rejects a start index past the end, so an empty id list fails here even with index
			// 0; lists built by HandPlotService always contain the opened hand.
			if (currentIndex >= m_handsIds.Count)
			{
				throw new InvalidOperationException($"CurrentIndex = {currentIndex} can't exceed handsIds (Count = {handsIds.Count}) length.");
			}

			m_currentIndex = currentIndex;
			m_handsProvider = handsProvider;
		}

		public HandRecord NextHand()
		{
			if (!HasNextHand())
			{
				throw new InvalidOperationException("No next hand");
			}

			m_currentIndex++;
			// Only the id is stored, and the hand is loaded at the moment of the move, so a long
			// list needs no hand loading up front.
			return m_handsProvider.GetHand(m_handsIds[m_currentIndex]);
		}

		public HandRecord PreviousHand()
		{
			if (!HasPreviousHand())
			{
				throw new InvalidOperationException("No previous hand");
			}

			m_currentIndex--;
			return m_handsProvider.GetHand(m_handsIds[m_currentIndex]);
		}

		public bool HasNextHand()
		{
			return m_currentIndex + 1 < m_handsIds.Count;
		}

		public bool HasPreviousHand()
		{
			return m_currentIndex > 0;
		}
	}


	public class HandPlotService
	{
		public static void OpenFromHandViewProps(HandViewProps props)
		{
			if (props == null) throw new ArgumentNullException(nameof(props));

			ConfigHandPlot.I.ToHandPlotOptions().HighlightedPlayer = props.ProvidePlayerInFocus();

			IHandPlotNavigationProvider navigationProvider;
			if (props.Context.IsMarkedHandsList) {
				// Marked lists already hold full hand objects, so they are projected to
				// HandRecords and navigated in memory.
				var handViewPropsItems = (props.Context.ReplayerHandListProvider as IList<HandViewProps>).ToList(h => h.Hand);
				int handIndex = handViewPropsItems.IndexOf(props.Hand);
				// If the opened hand is not in the list it is put in front, so navigation starts
				// at index 0 and can still reach the rest.
				if (handIndex == -1) {
					handIndex = 0;
					handViewPropsItems.Insert(0, props.Hand);
				}

				navigationProvider = new HandPlotNavigationProvider(handViewPropsItems, handIndex);
			} else {
				// A missing context or provider yields an empty list, which the insert below turns
				// into a one-item list. Example: ids [5, 9, 12] with hand 9 give index 1, and hand
				// 7 gives [7, 5, 9, 12] with index 0.
				var handsIds = props.Context?.ReplayerHandListProvider?.GetReplayerHandList(props.Hand).ToList(h => h.HandId) ?? new List<int>();
				int handIndex = handsIds.IndexOf(props.Hand.HandId);
				if (handIndex == -1) {
					handsIds.Insert(0, props.Hand.HandId);
					handIndex = 0;
				}

				navigationProvider = new HandPlotNavigationProviderLazy(handsIds, handIndex, new HandsCache());
			}

			OpenHandPlotWindow(props.Hand, navigationProvider);
		}

		public static void OpenHandPlotWindow(HandRecord hand, IHandPlotNavigationProvider navigationProvider)
		{
			var viewModel = new HandPlotWindowViewModel(hand, navigationProvider, Workflow.Get<PlayersBaseStatsRepository>(), ConfigHandPlot.I.ToHandPlotOptions());
			var window = new HandPlotWindow() { DataContext = viewModel }.SetOpenToFitWorkingArea().AdjustPositionToFitMonitor();
			window.Show();
		}
	}
}
