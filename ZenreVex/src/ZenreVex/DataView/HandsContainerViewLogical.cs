/*
 * Shows the hands matched by a filter for one player and adds new hands as the filter data
 * changes. GetRootView builds the first HandListView from the preflop diagram's hand ids or from
 * the distinct postflop hand ids, depending on the filter type. Each FiltersChanged notification
 * queues the latest hand id. UpdateRootView loads the queued hands that are not listed yet,
 * inserts them at the top and clears the queue. The list is capped to the bounds given at
 * construction.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using Placeholders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.DataView
{
    public class HandsContainerViewLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewData data;

        /// <summary>
        /// Holds hand ids queued by OnFilterStatDataChanged until UpdateRootView drains them.
        /// </summary>
        private readonly List<int> handIdsToAdd = new List<int>();

        private readonly ViewState context;

        private readonly Filter filter;

        private readonly Size bounds;

        private readonly bool isFilterPreflop;

        /// <summary>
        /// Set only for preflop filters and null otherwise. GetHandsIdsAll receives it.
        /// </summary>
        private readonly bool? isLastPlayersActionRaise;

        private const int RecentHandsCount = 500;

        public HandsContainerViewLogical(HandsContainer handsContainer, StatisticsViewData data, ViewState context, Size bounds) : base()
        {
            this.data = data;
            this.context = context;
            this.bounds = bounds;
            filter = handsContainer.FilterId.GetFilter();
            // If no filter exists for the id, nothing is subscribed and GetRootView shows an empty
            // list.
            if (filter != null)
            {
                isFilterPreflop = filter.IsPreflopFilter();
                if (isFilterPreflop)
                    isLastPlayersActionRaise = filter.IsLastPlayersActionRaise();
                context.FiltersChanged?.Subscribe(handsContainer.FilterId, data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, h => h.OnFilterStatDataChanged());
            }

            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
        }

        public void OnFilterStatDataChanged()
        {
            if (filter == null)
                return;
            // Only the last hand id in the diagram data is taken, so each notification queues at
            // most one hand.
            var handId = !filter.IsPreflopFilter() ? data.StatData?.PostflopDiagramData?.HandsIds?.Last().HandId : data.StatData?.PreflopDiagramData?.PreflopCellDatas?.Last().HandId;
            if (handId == null)
                return;
            handIdsToAdd.Add(handId.Value);
            RequiresUpdate = true;
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var handListView = (HandListView)rootView;
            var handViewPropsCollection = (HandViewsLazyCollection)handListView.DataContext;
            // Ids already in the collection are skipped, so repeated notifications for a shown
            // hand add nothing.
            foreach (var handFromDatabase in handIdsToAdd.Where(h => !handViewPropsCollection.Any(H => H.Hand.HandId == h)).ToHandsFromDatabase(true, true))
            {
                // A postflop hand gets the filter group of the last diagram entry with the same
                // hand id. A preflop hand gets no group.
                var filterGroup = filter.IsPreflopFilter() ? null : data.StatData?.PostflopDiagramData.HandsIds?.Last(H => H.HandId == handFromDatabase.HandId).FilterGroupId.Cast<int>().FindEntity<FilterGroup>();

                var viewProps = new HandViewPropsBuilder(handFromDatabase).Player(FocusedPlayerProviderFactory.FromContext(data, context)).Group(filterGroup).Build();
                viewProps.WithReplayerHandListProvider(handViewPropsCollection);
                // Inserting at index 0 puts the newest hand first.
                handViewPropsCollection.Insert(0, viewProps);
            }
            // Clearing the queue means the next update handles only ids queued after this one.
            handIdsToAdd.Clear();
            return rootView;
        }

        public override FrameworkElement GetRootView()
        {
            HandListView rootView = null;
            if (data.StatData != null && filter != null)
            {
                if (isFilterPreflop && data.StatData.PreflopDiagramData != null)
                    rootView = HandListView.Create(HandIdViewProps.FromHandIds(data.StatData?.PreflopDiagramData
                        .GetHandsIdsAll(isLastPlayersActionRaise), PreflopDiagramCellHandData));
                else if (!isFilterPreflop && data.StatData.PostflopDiagramData?.HandsIds != null)
                {
                    // DistinctBy keeps one entry per hand id before building the props.
                    rootView = HandListView.Create(data.StatData.PostflopDiagramData.HandsIds.DistinctBy(h => h.HandId, h => h.HandId).Select(PostflopDiagramCellHandData)
                        .ToList());
                }
            }
            // When there is no stat data, no filter or no matching diagram data, an empty
            // HandListView is used, still limited to the bounds.
            var handsListView = SetProperties(rootView ?? new HandListView());
            handsListView.MaxWidth = bounds.Width;
            handsListView.MaxHeight = bounds.Height;
            return handsListView;
        }

        private HandIdViewPropsBuilder PreflopDiagramCellHandData(HandIdViewPropsBuilder propsBuilder)
        {
            // This builder and the postflop one below set the same player, alias provider,
            // detection, filter and note groups. The alias provider is passed only when the key is
            // an alias and null otherwise. This preflop version returns its builder unbuilt to
            // HandIdViewProps.FromHandIds.
            return propsBuilder.Player(data.Player.Nickname)
                .Player((IFocusedPlayerProvider)(data.PlayerAliasKey.IsAlias ? new PlayerAliasKeyFocusedPlayerProvider(data.PlayerAliasKey) : null))
                .DetectPlayerBasedOnFilter(context.GetUseCustomFilter())
                .Filter(filter.Id)
                .NoteGroups(context.GetNoteGroups());
        }

        private HandIdViewProps PostflopDiagramCellHandData(PostflopCellHandData handData)
        {
            return new HandIdViewPropsBuilder(handData.HandId)
                .Player(data.Nickname)
                .Player((IFocusedPlayerProvider)(data.PlayerAliasKey.IsAlias ? new PlayerAliasKeyFocusedPlayerProvider(data.PlayerAliasKey) : null))
                .DetectPlayerBasedOnFilter(context.GetUseCustomFilter())
                .Group(handData.FilterGroupId.GetFilterGroupLongId().FindEntity<FilterGroup>())
                .NoteGroups(context.GetNoteGroups())
                .Filter(filter.Id)
                .Build();
        }
    }
}
