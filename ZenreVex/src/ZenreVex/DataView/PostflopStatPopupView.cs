/*
 * Builds a popup panel for one postflop statistic. The constructor adds the parts to the panel in
 * a fixed order: a top grid with next-action stats, the stat value and final stats; a collapsible
 * postflop diagram; action-profit averages per filter group; a bet-sizing section; and a boards
 * section. The constructor sets heroCellHandFilter and showOnlyHeroCellHands first, because the
 * later sections pass them into every diagram proxy and hover popup. Each section sits in an
 * expander whose open state is saved in ConfigPopupsOnStats under its own key.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using MaterialBrataRo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class PostflopStatPopupView : StatPopupView
    {
        /// <summary>
        /// Holds the filterId given to the constructor. It is passed unchanged to every hover
        /// diagram on the bet-sizing and board rows.
        /// </summary>
        private readonly int heroCellHandFilter;
        /// <summary>
        /// Passed as the last argument to every GetPostlopDiagramDataProxy call in this class.
        /// </summary>
        private readonly bool showOnlyHeroCellHands;

        public static Brush SeparatorBrush = "#26ffffff".ToBrush();

        /// <summary>
        /// The stat's values and its postflop diagram, then the action profit of each hand group,
        /// the bet sizings and the boards. The diagrams' hands follow the same faced-raise-or-bet
        /// setting as the HUD's postflop diagram.
        /// </summary>
        public PostflopStatPopupView(int filterId, StatisticsViewData data, Placeholders.ViewState context, Filter customFilter = null) : base(filterId, data, context, customFilter)
        {
            heroCellHandFilter = filterId;
            // In custom-filter mode the range-research setting applies; otherwise the HUD-popups
            // setting applies. Either way the result is false when the viewed player is the hero.
            showOnlyHeroCellHands = (context.GetUseCustomFilter()
                ? ConfigPostflopDiagram.Instance.ExcludeIfFacedRaiseOrBetInRangeResearch
                : ConfigPostflopDiagram.Instance.ExcludeIfFacedRaiseOrBetInHudPopups) && !context.isHero;

            // Five auto-sized columns and three rows. The stat value goes in row 1, between the
            // indices 0 and 2 handed to AddNextActionStats and AddFinalStats.
            var grid = new Grid().AddColumns(5, GridLength.Auto).AddRows(3, GridLength.Auto);
            Children.Add(grid);
            AddNextActionStats(grid, 0);
            grid.AddChild(TitleTextBlock("Stat Value"), 0, 1);
            grid.AddChild(StatTextBlock(Data.StatData.StatValue.ValueString, Data.StatData.Opportunities), 1, 1);
            AddFinalStats(grid, 2);

            // Both narrowing ids stay at 0 here, so this diagram covers the whole stat, unlike the
            // per-row diagrams built later.
            this.AddChild(AddPostflopView().PackedIntoExpander(GetHeaderTextBlock("Postflop Diagram")).SaveExpansionState(ConfigPopupsOnStats.Instance, "IsPostflopDiagramExpanded")).WithMargin(0, 8, 0, 0);

            // Picks the Omaha or Hold'em group id list by game family and resolves the ids to
            // FilterGroup entities.
            var groups = (Data.IsOmahaFamily ? Filter.GetPostflopGroupsIdsOmaha() : Filter.GetPostflopGroupsIdsHoldem()).GetEntities<FilterGroup>().ToList();
            // Skipped when there are no groups or no diagram data. The check does not ensure any
            // group will produce a row.
            if (groups.Count > 0 && Data.StatData.PostflopDiagramData != null)
            {
                // A null hand predicate means the proxy is built over all hands. The fourth
                // argument is true when no custom filter is in use.
                var detailsGrid = AddItemGrid(groups,
                    () => Data.StatData.GetPostlopDiagramDataProxy(Filter, Data.IsOmahaFamily, null, !Context.GetUseCustomFilter(), showOnlyHeroCellHands),
                    () => new Grid().AddColumns(4, GridLength.Auto));
                this.AddChild(detailsGrid.PackedIntoExpander(GetHeaderTextBlock("Action Profit Details")).SaveExpansionState(ConfigPopupsOnStats.Instance, "IsPostflopActionProfitDetailsExpanded")).WithMargin(0, 8, 0, 0);
            }

            AddBetSizingInfo();
            AddBoardsInfo();
        }

        /// <summary>
        /// Runs two passes with separate row counters that both start at i. Non-weak groups go to
        /// column 0 and weak groups to column 2. For example, with strong A (hits), weak B (hits)
        /// and strong C (no hits), A lands at column 0 row 0, C is skipped, and B lands at column 2
        /// row 0.
        /// </summary>
        private Grid AddItemGrid(List<FilterGroup> filterGroups, PostflopDiagramDataProxy postflopDataProvider, Grid grid, int i = 0)
        {
            int num1 = i;
            int num2 = i;
            // NotNull drops null groups before each group's cell proxy is looked up by its Id.
            foreach ((FilterGroup filterGroup, PostflopDiagramCellDataProxy cellDataProxy) in from fg in filterGroups.NotNull()
                                                                                              where !fg.IsWeak
                                                                                              select (fg, postflopDataProvider.GetCellDataProxy(fg.Id)))
            {
                // A group with no proxy or no hit hands is skipped without advancing the counter,
                // so the rows stay contiguous.
                if (cellDataProxy != null && cellDataProxy.ListHitedHandsIds.Count != 0)
                {
                    this.AddActionProfitDetail(filterGroup.Abbreviation, cellDataProxy.ActionProfitAverage, grid, 0, num1);
                    ++num1;
                }
            }
            foreach ((FilterGroup filterGroup, PostflopDiagramCellDataProxy cellDataProxy) in from fg in filterGroups.NotNull()
                                                                                              where fg.IsWeak
                                                                                              select (fg, postflopDataProvider.GetCellDataProxy(fg.Id)))
            {
                if (cellDataProxy != null && cellDataProxy.ListHitedHandsIds.Count != 0)
                {
                    this.AddActionProfitDetail(filterGroup.Abbreviation, cellDataProxy.ActionProfitAverage, grid, 2, num2);
                    ++num2;
                }
            }
            return grid;
        }

        /// <summary>
        /// Calls both factories once, right away, and then forwards to the overload above.
        /// </summary>
        private Grid AddItemGrid(List<FilterGroup> filterGroups, Func<PostflopDiagramDataProxy> getPostflopDataProvider, Func<Grid> getGrid, int i = 0) => this.AddItemGrid(filterGroups, getPostflopDataProvider(), getGrid(), i);

        private void AddBetSizingInfo()
        {
            List<BetSizingOption> betSizingOptions = this.Filter.GetBetSizingOptions();
            if (betSizingOptions.Count == 0)
                return;
            // Needs a bet-sizing dataset with at least one entry. The option count was already
            // checked above.
            if (this.Data.StatData.BetSizingDataSet != null && this.Data.StatData.BetSizingDataSet.Datas.Length != 0 && betSizingOptions.Count > 0)
            {
                Grid expander = new Grid().AddColumns(5, GridLength.Auto);
                // flag records whether the expander has been added yet. It is added only when the
                // first option qualifies, so an empty Bet Sizing section never appears. row counts
                // grid rows including separators, while num counts the options shown.
                bool flag = false;
                int row = 0;
                int num = 0;
                bool isFoldFilter = this.Filter.IsFoldFilter();
                for (int i = 0; i < betSizingOptions.Count; i++)
                {
                    BetSizingOption betSizingOption = betSizingOptions[i];
                    StatValue statValue = this.Data.StatData.BetSizingDataSet.GetStatValue(betSizingOption.IdShort);
                    // Under a fold filter every option is shown, even one with zero cases.
                    if (statValue.Cases != 0 || isFoldFilter)
                    {
                        if (!flag)
                        {
                            GridExtensions.AddChild<MaterialExpander>(this, expander.PackedIntoExpander(this.GetHeaderTextBlock("Bet Sizing")).SaveExpansionState<MaterialExpander>(ConfigPopupsOnStats.Instance, "IsBetSizingsExpanded")).WithMargin<MaterialExpander>(0.0, 8.0, 0.0, 0.0);
                            flag = true;
                        }
                        // A separator goes before each shown option after the first, only while
                        // the context is loaded. It takes its own row and spans all five columns.
                        // With three options shown, the rows are: option, separator, option,
                        // separator, option, at rows 0 to 4.
                        if (num != 0 && this.Context.IsLoaded)
                        {
                            expander.AddRows(1);
                            expander.AddChild<Separator>(new Separator() { Height = 1.0, Background = SeparatorBrush }.WithMargin<Separator>(0.0, 4.0, 0.0, 4.0), 0, row, 0.0, columnSpan: 5);
                            ++row;
                        }
                        ++num;
                        expander.AddRows(1);
                        expander.AddChild<TextBlock>(this.TitleTextBlock(betSizingOption.Description), 0, row).AlignLeftCenter<TextBlock>();
                        // Hovering the value opens a diagram limited to hands whose BetSizingId
                        // equals this option's IdShort.
                        PopupOnHoverHelper.WithPostflopDigramOnHover<TextBlock>(expander.AddChild<TextBlock>(this.StatTextBlock(statValue.ValueString, (long)statValue.Opps), 1, row).AlignLeftCenter<TextBlock>().WithMargin<TextBlock>(8.0, 0.0, 0.0, 0.0), this.Data.StatData.GetPostlopDiagramDataProxy(this.Filter, this.Data.IsOmahaFamily, h => h.BetSizingId == betSizingOption.IdShort, !this.Context.GetUseCustomFilter(), this.showOnlyHeroCellHands), this.Context, new HandList.SingleFocusedPlayerProvider(this.Data.Player), this.Context.GetNoteGroups(), this.heroCellHandFilter, null);
                        // A small diagram in column 2, narrowed to this bet-sizing option.
                        expander.AddChild<FrameworkElement>(this.AddPostflopView(overrideBgWithRgbaCountColor: false, filterId: betSizingOption.IdShort), 2, row).WithMargin<FrameworkElement>(16.0, 0.0, 0.0, 0.0);
                        NextHerosActionsStatData nexHerosAction = this.Data.StatData.BetSizingDataSet.GetNexHerosAction(betSizingOption.IdShort);
                        // The FCR text joins the fold, call and raise values with slashes and uses
                        // the folds opportunity count. The BX text joins bets and checks and uses
                        // the checks opportunity count.
                        if (nexHerosAction != null && nexHerosAction.HasOpps)
                        {
                            expander.AddChild<TextBlock>(this.StatTextBlock("→ FCR", nexHerosAction.HeroFoldsValue.ValueString + "/" + nexHerosAction.HeroCallsValue.ValueString + "/" + nexHerosAction.HeroRaisesValue.ValueString, (long)nexHerosAction.HeroFoldsValue.Opps), 3, row).WithMargin<TextBlock>(8.0, 0.0, 0.0, 0.0);
                            expander.AddChild<TextBlock>(this.StatTextBlock("BX", nexHerosAction.HeroBetsValue.ValueString + "/" + nexHerosAction.HeroChecksValue.ValueString, (long)nexHerosAction.HeroChecksValue.Opps), 4, row).WithMargin<TextBlock>(16.0, 0.0, 0.0, 0.0);
                        }
                        ++row;
                    }
                }
            }
        }

        private void AddBoardsInfo()
        {
            List<int> boardGroupIds = this.Filter.GetBoardGroupIds();
            if (boardGroupIds.Count == 0)
                return;
            // Unlike the bet-sizing section, this expander is added before any row is checked. It
            // therefore appears whenever board group ids exist, even if no row qualifies.
            Grid grid = new Grid().AddColumns(5, GridLength.Auto);
            GridExtensions.AddChild<MaterialExpander>(this, grid.PackedIntoExpander(this.GetHeaderTextBlock("Boards")).SaveExpansionState<MaterialExpander>(ConfigPopupsOnStats.Instance, "IsBoardsExpanded")).WithMargin<MaterialExpander>(0.0, 8.0, 0.0, 0.0);
            int num = 0;
            for (int index = 0; index < boardGroupIds.Count; ++index)
            {
                // Ids that resolve to no entity are skipped.
                FilterGroup filterGroup = MultyEntityExtensions.FindEntity<FilterGroup>(boardGroupIds[index]);
                if (filterGroup != null)
                {
                    // Missing stat data is replaced with a new empty instance, so the lines below
                    // read it without null checks.
                    BoardGroupStatData boardGroupStatData = this.Data.StatData.GetBoardGroupStatData(filterGroup.ShortId) ?? new BoardGroupStatData();
                    StatValue statValue = boardGroupStatData.StatValue;
                    // A row is added only when the value exists and has cases. num advances only
                    // for rows that are shown.
                    if (statValue.Value.HasValue && statValue.Cases != 0)
                    {
                        grid.AddRows(1);
                        grid.AddChild<TextBlock>(this.TitleTextBlock(filterGroup.Abbreviation), 0, num).AlignLeftCenter<TextBlock>();
                        // The hover diagram keeps only hands whose BoardGroupId matches this
                        // group's ShortId.
                        PopupOnHoverHelper.WithPostflopDigramOnHover<TextBlock>(grid.AddChild<TextBlock>(this.StatTextBlock(statValue.ValueString, (long)statValue.Opps), 1, num).AlignLeftCenter<TextBlock>().WithMargin<TextBlock>(8.0, 0.0, 0.0, 0.0), this.Data.StatData.GetPostlopDiagramDataProxy(this.Filter, this.Data.IsOmahaFamily, h => h.BoardGroupId == filterGroup.ShortId, !this.Context.GetUseCustomFilter(), this.showOnlyHeroCellHands), this.Context, new HandList.SingleFocusedPlayerProvider(this.Data.Player), this.Context.GetNoteGroups(), this.heroCellHandFilter, null);
                        grid.AddChild<FrameworkElement>(this.AddPostflopView(overrideBgWithRgbaCountColor: false, boardGroupId: filterGroup.ShortId), 2, num).WithMargin<FrameworkElement>(16.0, 0.0, 0.0, 0.0);
                        NextHerosActionsStatData nextHerosActionsStatData = boardGroupStatData.NextHerosActionsStatData;
                        if (nextHerosActionsStatData != null && nextHerosActionsStatData.HasOpps)
                        {
                            grid.AddChild<TextBlock>(this.StatTextBlock("→ FCR", nextHerosActionsStatData.HeroFoldsValue.ValueString + "/" + nextHerosActionsStatData.HeroCallsValue.ValueString + "/" + nextHerosActionsStatData.HeroRaisesValue.ValueString, (long)nextHerosActionsStatData.HeroFoldsValue.Opps), 3, num).WithMargin<TextBlock>(8.0, 0.0, 0.0, 0.0);
                            grid.AddChild<TextBlock>(this.StatTextBlock("BX", nextHerosActionsStatData.HeroBetsValue.ValueString + "/" + nextHerosActionsStatData.HeroChecksValue.ValueString, (long)nextHerosActionsStatData.HeroChecksValue.Opps), 4, num).WithMargin<TextBlock>(16.0, 0.0, 0.0, 0.0);
                        }
                        ++num;
                    }
                }
            }
        }

        /// <summary>
        /// The cell content always carries the popup's FilterId. filterId and boardGroupId narrow
        /// the diagram further, and 0 is what the constructor passes for the whole-stat view.
        /// </summary>
        private FrameworkElement AddPostflopView(
          bool overrideBgWithRgbaCountColor = false,
          int filterId = 0,
          int boardGroupId = 0)
        {
            FrameworkElement rootView = new PostflopDiagramViewLogical(new PostflopDiagramCellContent() { FilterId = this.FilterId }, this.Data, this.Context, overrideBgWithRgbaCountColor, filterId, boardGroupId).GetRootView();
            // Every diagram in the popup gets the same fixed width. While the context is not
            // loaded, its height is fixed at 20.
            rootView.Width = 300.0;
            if (!this.Context.IsLoaded)
                rootView.Height = 20.0;
            return rootView;
        }
    }
}
