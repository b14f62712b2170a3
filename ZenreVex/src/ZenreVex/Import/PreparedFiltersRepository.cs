/*
 * Caches, for each game-type range, the filter check proxies, the filter group proxies and the
 * filters graph used for import. Each one is built on the first request for a range and reused
 * after that. Filter ids come from the range's default and hotkey HUD profiles and its popup
 * profile. Group ids also come from the postflop diagram and board group config. Each cache list
 * has its own lock, and entries are matched with GameTypesRange.Equals. The subscribed events
 * evict entries: a game-type config change clears all three caches, a HUD or popup profile save
 * drops the entries built from that profile plus all graphs, and a filter save drops only graphs.
 */
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Common;
using Common.CompositeEvents;
using App.Choices;

namespace ZenreVex.Import
{
	public class PreparedFiltersRepository
	{
		private readonly IProfileForGametypeProvider hud = Workflow.Get<IProfileForGametypeProvider>();

		private readonly FilterCheckProxyProvider checkReferences = Workflow.Get<FilterCheckProxyProvider>();

		private readonly FilterGroupProxyProvider groupReferences = Workflow.Get<FilterGroupProxyProvider>();

		/// <summary>
		/// Holds at most one entry per range, since lookup and add happen under the same lock on
		/// this list; filterGroups follows the same pattern.
		/// </summary>
		private readonly List<FilterCheckEntry> filters = new List<FilterCheckEntry>();

		private readonly List<FilterGroupEntry> filterGroups = new List<FilterGroupEntry>();

		private readonly List<GraphEntry> filtersGraphs = new List<GraphEntry>();

		/// <summary>
		/// Lock for filtersGraphs. The whole graph build runs inside it, so a request for any range
		/// waits while another range's graph is being built.
		/// </summary>
		private readonly object syncGraphs = new object();

		private class FilterCheckEntry
		{
			public GameTypesRange GameTypesRange;

			public List<ObjectReference<FilterCheckProxy>> FilterChecks = new List<ObjectReference<FilterCheckProxy>>();

			public int PopupProfileId;

			/// <summary>
			/// Ids of the default and hotkey HUD profiles the entry was built from; saving any of
			/// these profiles evicts the entry.
			/// </summary>
			public List<int> HudProfileIds;
		}

		private class FilterGroupEntry
		{
			public GameTypesRange GameTypesRange;

			public List<ObjectReference<FilterGroupProxy>> FilterGroups = new List<ObjectReference<FilterGroupProxy>>();

			/// <summary>
			/// Id of the popup profile the entry was built from; saving that profile evicts the
			/// entry.
			/// </summary>
			public int PopupProfileId;

			public List<int> HudProfileIds;
		}

		private class GraphEntry
		{
			public GameTypesRange GameTypesRange;

			public FiltersGraph Graph;
		}
		/// <summary>
		/// Cached entries are only dropped through these subscriptions or through Clear. Without
		/// them, entries would outlive changes to game types, profiles or filters.
		/// </summary>
		public PreparedFiltersRepository()
		{
			var singletonChangedEvent = (CompositePresentationEvent<ConfigGameTypes>)Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigGameTypes>>();
			singletonChangedEvent.Subscribe((System.Action<ConfigGameTypes>)RemoveAllPreparedFilters);
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(RemovePreparedFilters);
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(RemovePreparedFilters);
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(ClearAutomationFiltersTrees);
		}
		public FiltersGraph GetFiltersGraphToImport(GameTypesRange gameTypesRange)
		{
			lock (syncGraphs)
			{
				GraphEntry preparedAutomationFiltersTree = filtersGraphs.FirstOrDefault((GraphEntry h) => h.GameTypesRange.Equals(gameTypesRange));
				if (preparedAutomationFiltersTree == null)
				{
					Common.LogSessions.Import.LogMessage("Building filters graph...");
					Stopwatch stopwatch = Stopwatch.StartNew();
					// Graph entries carry no profile ids. That is why any filter save clears every
					// graph rather than only the affected ones.
					List<int> filterIds = GetFilterIdsToImport(gameTypesRange, out var hudProfiles, out var popupProfile).Distinct().ToList();
					// Ids whose filter cannot be loaded are dropped by NotNull.
					List<Filter> filtersToUse = (from f in filterIds
						select Common.MultyEntityExtensions.GetFilter(f)).NotNull().ToList();
					// The stats the profiles' own cells compute (blinds vs steal) are checked as
					// filters of their own.
					filtersToUse.AddRange(hudProfiles.Select(h => h.Popup).Append(popupProfile.Popup).SelectMany(p => p.GetAllStatPageItems())
						.Select(i => i.Content).OfType<StatsTable>().SelectMany(t => t.GetRequiredStatsToImport()).Distinct().Select(RequiredStatsHelper.GetFilter));
					filtersGraphs.Add(preparedAutomationFiltersTree = new GraphEntry
					{
						GameTypesRange = gameTypesRange,
						Graph = new FiltersGraphBuilder(filtersToUse).BuildGraph()
					});
					stopwatch.Stop();
					Common.LogSessions.Import.LogMessage($"Building filters graph completed for {stopwatch.Elapsed}");
				}
				return preparedAutomationFiltersTree.Graph;
			}
		}

		/// <summary>
		/// Returns a deferred Select over the cached reference list. Each proxy's Value is read
		/// when the caller enumerates the result, which happens after the lock is released.
		/// </summary>
		public IEnumerable<FilterCheckProxy> GetFiltersToImport(GameTypesRange gameTypesRange)
		{
			lock (filters)
			{
				List<ObjectReference<FilterCheckProxy>> checkReferences = (from h in filters
					where h.GameTypesRange.Equals(gameTypesRange)
					select h.FilterChecks).FirstOrDefault();
				if (checkReferences != null)
				{
					return checkReferences.Select((ObjectReference<FilterCheckProxy> h) => h.Value);
				}
				// Preparation runs under the lock, so two callers asking for the same range cannot
				// both add an entry.
				FilterCheckEntry preparedFilters = PrepareFilters(gameTypesRange);
				filters.Add(preparedFilters);
				return preparedFilters.FilterChecks.Select((ObjectReference<FilterCheckProxy> h) => h.Value);
			}
		}

		public IEnumerable<FilterGroupProxy> GetFilterGroupsToImport(GameTypesRange gameTypesRange)
		{
			lock (filterGroups)
			{
				List<ObjectReference<FilterGroupProxy>> filterGroupReferences = (from h in filterGroups
					where h.GameTypesRange.Equals(gameTypesRange)
					select h.FilterGroups).FirstOrDefault();
				if (filterGroupReferences != null)
				{
					return filterGroupReferences.Select((ObjectReference<FilterGroupProxy> h) => h.Value);
				}
				FilterGroupEntry preparedFilters = PrepareFilterGroups(gameTypesRange);
				filterGroups.Add(preparedFilters);
				return preparedFilters.FilterGroups.Select((ObjectReference<FilterGroupProxy> h) => h.Value);
			}
		}
		
		/// <summary>
		/// The id query is deferred and is enumerated once, at the Select below. Null references,
		/// and references whose Value is null, are left out.
		/// </summary>
		private FilterCheckEntry PrepareFilters(GameTypesRange gameTypesRange)
		{
			IEnumerable<int> filtersToImport = GetFilterIdsToImport(gameTypesRange, out var hudProfiles, out var popupProfile);
			FilterCheckEntry preparedFilters = new FilterCheckEntry
			{
				GameTypesRange = gameTypesRange
			};

			preparedFilters.FilterChecks = filtersToImport.Select(GetCheckProxyReference).Where(r => r?.Value != null).ToList();
			preparedFilters.PopupProfileId = popupProfile.Id;
			preparedFilters.HudProfileIds = hudProfiles.ToList(h => h.Id);

			return preparedFilters;
		}

		private IEnumerable<int> GetFilterIdsToImport(GameTypesRange gameTypesRange, out List<HudProfile> hudProfiles, out PopupProfile popupProfile)
		{
			HashSet<int> usedFilters = new HashSet<int>();
			HudProfile defaultHudProfile = hud.GetDefaultHudProfile(gameTypesRange);
			// This is null when the range has no hotkey options; the lifted comparison below then
			// evaluates to false, and nothing is added.
			List<HudProfile> list = hud.GetHudProfileHotKeyOptions(gameTypesRange)?.HotKeyEntityOptions.Select((HudProfileKeyOption r) => r.Entity.FindEntity<HudProfile>()).NotNull().ToList();
			// The default profile always comes first; hotkey profiles that resolve are appended
			// after it.
			hudProfiles = new List<HudProfile> { defaultHudProfile };
			if (list?.Count > 0)
			{
				hudProfiles.AddRange(list);
			}
			PopupProfile popupProfile2 = popupProfile = hud.GetPopupProfile(gameTypesRange);
			// Deferred: the profile popups are read, and usedFilters is filled, only when the
			// caller enumerates. The same set is passed to every profile's call. Union removes ids
			// shared by HUD and popup profiles. A locked filter passes only when AccessGuard.A
			// returns true for its PackId.
			return from id in hudProfiles.Distinct().SelectMany((HudProfile r) => r.Popup.GetFiltersToImportWithDependancies(usedFilters)).Select((Filter f) => f.Id).Union(popupProfile2.Popup.GetFiltersToImportWithDependancies(usedFilters).Select((Filter r) => r.Id))
				   where id.IsValidEntityId<Filter>()
				   where !Common.MultyEntityExtensions.GetFilter(id).IsLocked || AccessGuard.A(Common.MultyEntityExtensions.GetFilter(id).PackId)
				   select id;
		}

		/// <summary>
		/// Mirrors PrepareFilters for groups. It resolves hotkey profiles through IsValidEntityId
		/// and GetEntity instead of FindEntity, and does not use GetFilterIdsToImport.
		/// </summary>
		private FilterGroupEntry PrepareFilterGroups(GameTypesRange gameTypesRange)
		{
			List<HudProfile> list = new List<HudProfile>
			{
				hud.GetDefaultHudProfile(gameTypesRange)
			};
			List<HudProfile> list2 = hud.GetHudProfileHotKeyOptions(gameTypesRange)?.HotKeyEntityOptions.Select((HudProfileKeyOption r) => r.Entity).Where(Common.MultyEntityExtensions.IsValidEntityId<HudProfile>)
					.Select(Common.MultyEntityExtensions.GetEntity<HudProfile>)
					.ToList();
			if (list2 != null && list2.Count > 0)
			{
				list.AddRange(list2);
			}
			PopupProfile popupProfile = hud.GetPopupProfile(gameTypesRange);
			// The id sources are the active postflop diagram groups (the Omaha set when
			// IsOmahaFamily is true, otherwise the Hold'em set), every board group, and the group
			// ids of all HUD popups and of the popup profile. Union removes duplicates across
			// these sources.
			IEnumerable<int> filterGroupIdsToImport = (from id in (gameTypesRange.IsOmahaFamily ? ConfigPostflopDiagram.Instance.GetAllActiveGroupsOmaha() : ConfigPostflopDiagram.Instance.GetAllActiveGroupsHoldem()).Union(ConfigBoardGroups.Instance.GetAllBoardGroupsIds()).Union(list.SelectMany((HudProfile r) => r.Popup.GetAllFilterGroupIds())).Union(popupProfile.Popup.GetAllFilterGroupIds())
													   where IsValidGroupId(id)
													   select id).Distinct();
			FilterGroupEntry preparedFilterGroups = new FilterGroupEntry
			{
				GameTypesRange = gameTypesRange
			};

			// Groups whose reference Value is null are left out.
			preparedFilterGroups.FilterGroups = filterGroupIdsToImport.Select(GetGroupProxyReference).Where(r => r.Value != null).ToList();
			preparedFilterGroups.PopupProfileId = popupProfile.Id;
			preparedFilterGroups.HudProfileIds = list.Select(h => h.Id).ToList();

			return preparedFilterGroups;
		}

		/// <summary>
		/// A group passes only if it exists and its filter exists, and that filter is either
		/// unlocked or AccessGuard.A returns true for its PackId.
		/// </summary>
		private static bool IsValidGroupId(int groupId)
		{
			FilterGroup filterGroup = Common.MultyEntityExtensions.FindEntity<FilterGroup>(groupId);
			if (filterGroup == null)
			{
				return false;
			}
			Filter filter = Common.MultyEntityExtensions.GetFilter(filterGroup.FilterId);
			return filter != null && (!filter.IsLocked || AccessGuard.A(filter.PackId));
		}

		/// <summary>
		/// Example: an entry built with HudProfileIds [5, 7] is removed when profile 7 is saved,
		/// while an entry with [5] stays. All graphs are cleared in either case, because graph
		/// entries carry no profile ids.
		/// </summary>
		private void RemovePreparedFilters(HudProfile h)
		{
			lock (filters)
			{
				filters.RemoveAll((FilterCheckEntry f) => f.HudProfileIds != null && f.HudProfileIds.Contains(h.Id));
			}
			lock (filterGroups)
			{
				filterGroups.RemoveAll((FilterGroupEntry f) => f.HudProfileIds != null && f.HudProfileIds.Contains(h.Id));
			}
			ClearAutomationFiltersTrees(null);
		}

		/// <summary>
		/// Example: saving popup profile 3 removes every check and group entry whose PopupProfileId
		/// is 3, then clears all graphs.
		/// </summary>
		private void RemovePreparedFilters(PopupProfile h)
		{
			lock (filters)
			{
				filters.RemoveAll((FilterCheckEntry f) => f.PopupProfileId == h.Id);
			}
			lock (filterGroups)
			{
				filterGroups.RemoveAll((FilterGroupEntry f) => f.PopupProfileId == h.Id);
			}
			ClearAutomationFiltersTrees(null);
		}

		/// <summary>
		/// Each list is cleared under its own lock in turn. A concurrent request can therefore
		/// rebuild one cache before the next one is cleared.
		/// </summary>
		public void Clear()
		{
			lock (filters)
			{
				filters.Clear();
			}
			lock (filterGroups)
			{
				filterGroups.Clear();
			}
			lock (syncGraphs)
			{
				filtersGraphs.Clear();
			}
		}

		private void RemoveAllPreparedFilters(ConfigGameTypes h)
		{
			Clear();
		}
		/// <summary>
		/// Clears graphs only; check and group entries stay cached. The profile handlers call this
		/// with null.
		/// </summary>
		private void ClearAutomationFiltersTrees(Filter h)
		{
			lock (syncGraphs)
			{
				filtersGraphs.Clear();
			}
		}

		private ObjectReference<FilterCheckProxy> GetCheckProxyReference(int filterId)
		{
			return checkReferences.GetProxyReference(filterId);
		}

		private ObjectReference<FilterGroupProxy> GetGroupProxyReference(int groupId)
		{
			return groupReferences.GetProxyReference(groupId);
		}
	}
}
