/*
 * Builds the automatic HUD panel from the filters a hand matched. First it keeps those with enough
 * sample whose last street holds no villain action and at most one action type, narrowed to the
 * deepest ones in the filter graph. Then each kept filter is rendered as a name row plus a stat
 * with a popup and the player's next-action percentages. ConfigAutoHud holds the fonts, limits and
 * style used throughout. AutoHudContext bundles that config with the filter graph and the view
 * data that supply each filter's StatData. GetBestMatchedFilters produces the ids that
 * GetAutoHudView lays out.
 */
using Common;
using JetBrains.Annotations;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Hud
{
    public class ConfigAutoHud
    {
        /// <summary>
        /// Shared default instance; IsAutoHudEnabled reads the general HUD config rather than a
        /// field here.
        /// </summary>
        public static ConfigAutoHud Instance = new ConfigAutoHud();

        public static ManualStyle AutoHudPanelDefaultStyle =
            new ManualStyle()
            {
                Background = "#1F1F1F",
                CornerRadius = new System.Windows.CornerRadius(2),
                Shadow = new ShadowStyle(0, 3, 5, 2, "#29000000"),
                Padding = new Thickness(4, 2, 4, 2),
            };

        public bool IsAutoHudEnabled => ConfigHudGeneral.I.EnabledAutoHud;

        /// <summary>
        /// Optional user style; GetAutoHudView passes it together with AutoHudPanelDefaultStyle to
        /// WithStyle.
        /// </summary>
        [CanBeNull] public ManualStyle AutoHudPanelUserStyle;
        /// <summary>
        /// A matched filter whose stat has fewer opportunities than this (5 by default) is dropped
        /// in GetBestMatchedFilters.
        /// </summary>
        public int MinOpportunitiesToShowInAutoHud = 5;
        public FontOptions MatchedStatFont = new FontOptions("#FFFFFF", 12);
        /// <summary>
        /// Next-action values reuse the matched-stat font, so changing MatchedStatFont changes
        /// both.
        /// </summary>
        public FontOptions NextActionStatFont => MatchedStatFont;
        public FontOptions StatNameFont = new FontOptions("#99FFFFFF", 10);
        public FontOptions TextFont = new FontOptions("#99FFFFFF", 10);
        public int StatNameMaxLengthChars = 30;
        /// <summary>
        /// Cap on how many filter panels are shown; when more qualify, those with the fewest
        /// opportunities are kept.
        /// </summary>
        public int MaxShownStats = 1;
    }

    /// <summary>
    /// FiltersGraph and StatisticsViewData may be null, and GetStatData then yields null.
    /// </summary>
    public class AutoHudContext
    {
        [CanBeNull]
        public FiltersGraph FiltersGraph { get; }

        [CanBeNull]
        public StatisticsViewData StatisticsViewData { get; }

        public ViewState StatisticsViewContext { get; }
        public ConfigAutoHud Config { get; }

        public AutoHudContext(
            FiltersGraph filtersGraph,
            StatisticsViewData statisticsViewData,
            ViewState statisticsViewContext,
            ConfigAutoHud config
        )
        {
            FiltersGraph = filtersGraph;
            StatisticsViewData = statisticsViewData;
            StatisticsViewContext = statisticsViewContext;
            Config = config;
        }

        /// <summary>
        /// Points the view data at the hand the HUD now shows and at its player's live data there.
        /// </summary>
        public void Init(App.Hud.Display.PlayerHud hudData)
        {
            // Without view data or a table nothing is changed, so the previously set hand stays in
            // place.
            if (StatisticsViewData == null || hudData?.Table == null)
                return;
            StatisticsViewData.CurrentHand = hudData.Table;
            var nickname = StatisticsViewData.PlayerInHand?.Nickname;
            if (nickname != null)
                StatisticsViewData.PlayerDynamicDisplayData = hudData.FindPlayerData(nickname);
        }

        /// <summary>
        /// Propagates null through missing view data or missing game-type stat data.
        /// </summary>
        [CanBeNull]
        public StatData GetStatData(int filterId)
            => StatisticsViewData?.GameTypeStatData?.GetStatData(filterId);
    }

    public static class AutoHud
    {
        /// <summary>
        /// Keeps an id only if its stat has at least MinOpportunitiesToShowInAutoHud opportunities,
        /// its filter has a last-actions street with no villain action and at most one distinct
        /// action type there, and no action in the filter carries the hero-by-nickname or
        /// hero-left-in-hand parameter; the survivors then go through
        /// FiltersGraph.GetDeepestChildren.
        /// </summary>
        [NotNull]
        public static List<int> GetBestMatchedFilters(
            [NotNull] ICollection<int> matchedFilterIds,
            [NotNull] AutoHudContext ctx
        )
        {
            if (matchedFilterIds.Count == 0)
                return new List<int>();

            List<int> withStats = ctx.FiltersGraph.GetDeepestChildren(
                matchedFilterIds.Where(
                    id =>
                        ctx.GetStatData(id) is var dat &&
                        dat != null &&
                        dat.Opportunities >= ctx.Config.MinOpportunitiesToShowInAutoHud
                        && id.GetEntityOrThrow<Filter>() is var filter
                        && filter.GetLastActionsStreet() is var street
                        && street != null
                        && !filter.GetLastActions(street.Value).Any(x => x.IsVillainsAction)
                        && !filter.GetAllActions().Any(
                            x => x.Pars.ContainsKey(ActionParameters.IsHeroByNickname)
                                 || x.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand)
                        )
                        && filter.GetLastActions(street.Value).Select(x => x.Type).Distinct().Count() <= 1
                ).ToList()
            );

            if (withStats.Count == 0)
                return new List<int>();
            // Up to the cap the list is returned as is; beyond it, ids are ordered by ascending
            // opportunities and the first MaxShownStats kept, so ids 7, 9 and 12 with 40, 8 and 15
            // opportunities and a cap of 1 give [9].
            if (withStats.Count <= ctx.Config.MaxShownStats)
                return withStats;

            return ctx.StatisticsViewData.GameTypeStatData.GetStatsData(withStats)
                      .ToList()
                      .OrderBy(x => x.Item2.Opportunities)
                      .Take(ctx.Config.MaxShownStats)
                      .Select(x => x.Item1)
                      .ToList();
        }

        /// <summary>
        /// Returns null for an empty list; otherwise a styled Border holding one title row and one
        /// action row per filter, in list order.
        /// </summary>
        [CanBeNull]
        public static FrameworkElement GetAutoHudView(
            [NotNull] AutoHudContext ctx,
            [NotNull] List<int> matchedFiltersIds,
            [CanBeNull] System.Action<UIElement> addToParent
        )
        {
            if (matchedFiltersIds.Count == 0)
                return null;

            Border hudView = new Border().WithStyle(ctx.Config.AutoHudPanelUserStyle, ConfigAutoHud.AutoHudPanelDefaultStyle);
            // The border reaches addToParent before its content is filled in.
            addToParent?.Invoke(hudView);

            StackPanel currentPanel = new StackPanel();
            hudView.Child = currentPanel;

            foreach (int filterId in matchedFiltersIds)
                AddMatchedFilterStack(ctx, filterId, currentPanel);

            return hudView;
        }

        /// <summary>
        /// Adds a title row and an action row for one filter to parent; a filter id with no entity
        /// is logged and adds nothing.
        /// </summary>
        private static void AddMatchedFilterStack(
            [NotNull] AutoHudContext ctx,
            int filterId,
            [NotNull] StackPanel parent
        )
        {
            Filter filter = filterId.GetEntity<Filter>();
            if (filter is null)
            {
                LogSessions
                    .Hud
                    .LogError($"{nameof(AutoHud)}: matched filter entity with id = {filterId} not found");
                return;
            }

            // The star-sized first column holds the name, trimmed with an ellipsis and shown in
            // full as a tooltip; the auto-sized second column holds the star marker.
            Grid titleContainer =
                new Grid()
                    .AddTo(parent)
                    .AddColumns(1, new GridLength(1, GridUnitType.Star))
                    .AddColumns(1, GridLength.Auto)
                    .WithChildren(
                        filter.Name
                              .ToTextBlock(ctx.Config.StatNameFont)
                              .TrimWithEllipsis()
                              .WithToolTip(filter.Name)
                              .WithDock(Dock.Left),
                        "★".ToTextBlock(ctx.Config.TextFont)
                           .WithMargin(left: 2)
                           .WithDock(Dock.Right)
                           .WithGridPosition(column: 1)
                    );

            // Opportunity counts are hidden (limit 0) in read-only views unless ShowOpportunities
            // is set; otherwise MaxOppsToShowOpps from the general data-view config applies.
            StatViewContext statViewContext = new StatViewContext(
                ctx.Config.TextFont,
                ctx.Config.MatchedStatFont,
                ConfigDataViewGeneral.Instance.OpportunitiesFontOptions,
                ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes,
                ConfigDataViewGeneral.Instance.MaxOppsToEnableStatOpacity,
                ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample,
                ctx.StatisticsViewContext.IsReadOnly && !ConfigHudDataView.Instance.ShowOpportunities ? 0 /* hide opps */ : ConfigDataViewGeneral.Instance.MaxOppsToShowOpps
            );
            // Next-action values always hide opportunity counts and pass false for the scopes
            // flag; their tooltips carry cases and opps instead.
            StatViewContext statViewContextNextActionStat = new StatViewContext(
                ctx.Config.TextFont,
                ctx.Config.MatchedStatFont,
                ConfigDataViewGeneral.Instance.OpportunitiesFontOptions,
                false,
                ConfigDataViewGeneral.Instance.MaxOppsToEnableStatOpacity,
                ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample,
                0 /* hide opps */
            );

            // The same StatData feeds the popup, the main stat text and the next-action values.
            var stats = ctx.GetStatData(filterId);
            StatPopup statPopup = new StatPopup(
                filter,
                ctx.StatisticsViewData.WithStatData(stats),
                ctx.StatisticsViewContext,
                ConfigStatsPopupGeneral.HoverDelay(ctx.StatisticsViewContext.IsReadOnly),
                false
            );

            StackPanel actionsStackPanel =
                    new StackPanel()
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalAlignment = HorizontalAlignment.Left
                    }
                        .AddTo(parent)
                        .WithChildren
                        (
                            new UIElement[]
                            {
                                StatPopupExtensions.WithPopup(stats.ToStatTextBlock(statViewContext), statPopup),
                                "→".ToTextBlock(ctx.Config.TextFont).AlignLeftCenter().WithMargin(left: 4)
                            }
                        );

            // Fold, call and raise are shown when the player had those opportunities; otherwise
            // bet and check.
            if (stats.NextActionsStatDatas is var next && next != null)
            {
                if (next.HasPlayerFoldCallRaiseOpps)
                {
                    actionsStackPanel.WithChildren(
                        next.HeroFoldsValue.ToNextActionTextBlock(ActionTypes.Fold, statViewContextNextActionStat),
                        next.HeroCallsValue.ToNextActionTextBlock(ActionTypes.Call, statViewContextNextActionStat),
                        next.HeroRaisesValue.ToNextActionTextBlock(ActionTypes.Raise, statViewContextNextActionStat)
                    );
                }
                else
                {
                    actionsStackPanel.WithChildren(
                        next.HeroBetsValue.ToNextActionTextBlock(ActionTypes.Bet, statViewContextNextActionStat),
                        next.HeroChecksValue.ToNextActionTextBlock(ActionTypes.Check, statViewContextNextActionStat)
                    );
                }
            }

            // Keeps the title row as wide as the action row, so a long filter name is trimmed to
            // the stats' width instead of widening the panel.
            actionsStackPanel.SizeChanged += (_, __) => titleContainer.Width = actionsStackPanel.ActualWidth;
        }


        /// <summary>
        /// Renders one next-action value like a stat, with a left margin and a tooltip describing
        /// it.
        /// </summary>
        [NotNull]
        private static FrameworkElement ToNextActionTextBlock(
            [CanBeNull] this StatValue statsValue,
            ActionTypes nextActionType,
            [NotNull] StatViewContext statViewContext)
            => statsValue
              .ToStatTextBlock(statViewContext)
              .AlignLeftCenter()
              .WithMargin(left: 4)
              .WithToolTip(statsValue.ToNextActionToolTip(nextActionType));

        [NotNull]
        private static string ToNextActionToolTip(
            [CanBeNull] this StatValue statsValue,
            ActionTypes nextActionType)
        {
            // A value of 33.3 for Call with Cases 3 and Opps 9, rounded to no decimals, reads
            // "Player's next action was Call in 33% cases (3/9)"; with no value the text says the
            // player had no opportunity.
            if (statsValue.Value.HasValue)
                return
                    $@"Player's next action was {nextActionType} in {statsValue.Value.Value.Rounded(0)}% cases ({statsValue.Cases}/{statsValue.Opps})";
            else
                return $@"Player had not any opportunity to {nextActionType}";
        }
    }
}
