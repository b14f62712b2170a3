/*
 * Lazily loads replayer hand list items from database hand ids, building each view model from the
 * stored hand and its player in focus. An optional filter drops hands in LoadItem and removes
 * loaded items that miss it in LoadNextAsync. Changing the filter clears the items and reloads the
 * first portion.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HandModels;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.Database;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
	public class ReplayerHandsCollection: ScrollableLazyObservableCollection<HandIdViewProps, ReplayerHandListItemViewModel>
	{
		public ReplayerHandsCollection(List<HandIdViewProps> keys, List<HandViewProps> initialValues = null, SessionAdvanced log = null) :
			base(keys, initialValues.ToList(h => ReplayerHandListItemViewModel.FromHand(h.Hand, h.ProvidePlayerInFocus())), log ?? LogSessions.Replayer)
		{
		}

		public ReplayerHandListFilter Filter { get; set; }

		public override async Task<ReplayerHandListItemViewModel> LoadNextAsync()
		{
			var viewModel = await base.LoadNextAsync();
			if (viewModel != null && Filter != null)
			{
				// An item that misses the filter is taken out of the collection again and null is
				// returned.
				if (!Filter.Hits(viewModel.Model.Hand))
				{
					Remove(viewModel);
					return null;
				}
			}

			return viewModel;
		}

		public override ReplayerHandListItemViewModel LoadItem(HandIdViewProps handIdViewProps)
		{
			HandRecord hand = HandsFromDatabaseProvider.GetHand(handIdViewProps.HandId);
			if (hand == null)
				return null;

			if (Filter != null && !Filter.Hits(hand))
				return null;

			// A linear scan of the loaded items by hand id; a duplicate is logged and skipped.
			if (this.Any(h => h.Model.Hand.HandId == handIdViewProps.HandId))
			{
				LogSessions.Replayer.LogWarning("Trying to add duplicate hand into ReplayerHandsCollection with handId = " + handIdViewProps.HandId);
				return null;
			}

			HandViewProps props = handIdViewProps.ToHandViewProps(hand);
			// The props' player in focus wins; otherwise the nickname comes from the context's
			// focused-player provider.
			return ReplayerHandListItemViewModel.FromHand(hand, props.PlayerInFocus ?? props.Context.IFocusedPlayerProvider?.GetFocusedPlayer(hand).Nickname);
		}

		public async Task ClearFilter()
		{
			if (Filter != null)
				await ApplyFilter(null);
		}

		public async Task ApplyFilter(ReplayerHandListFilter filter)
		{
			CancelLoadingRequested = true;
			BreakOnFails = filter == null;
			Filter = filter;
			// The filter is set before clearing and reloading, so the first portion is read under
			// the new filter.
			Clear();
			await LoadFirstPortion();
		}
	}
}
