/*
 * Decides whether one badge cell is visible and redraws it when the badge turns on or off for the
 * player. The first visibility comes from evaluating the badge's statistical expression against
 * the stat data when a custom filter is in use, and from the badge cache otherwise. After that,
 * activation and deactivation events flip IsVisible and flag an update. GetRootView then renders
 * either a collapsed placeholder or the badge view.
 */
using Common;
using ZenreVex.Model;
using System.Windows;
using ZenreVex.Database;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.DataView
{
    public class BadgeCellContentViewLogical : FrameworkElementLogical
    {
        private readonly BadgeCellContent badgeCellContent;

        private static BadgesCache badgesCache = Workflow.Get<BadgesCache>();

        public bool IsVisible;

        private ViewState context;

        private readonly StatisticsViewData data;

        public BadgeCellContentViewLogical(BadgeCellContent badgeCellContent, PlayerAliasKey playerAliasKey, GameTypeProfile gameType, ViewState context, StatisticsViewData data)
        {
            this.badgeCellContent = badgeCellContent;
            this.context = context;
            this.data = data;
            // For an already loaded context the constructor ends here. IsVisible keeps its default
            // of false, no alignment is copied and no events are subscribed.
            if (context.IsLoaded)
                return;
            if (context.GetUseCustomFilter())
            {
                var result = ExpressionHelper.TryEvaluate(badgeCellContent.Badge.StatisticalExpression, data.GameTypeStatData);
                // Only a boxed true shows the badge. A null or non-bool result from the evaluation
                // hides it.
                IsVisible = result is bool && (bool)result;
            }
            else
                IsVisible = badgesCache.IsBadgeActive(this.badgeCellContent.Badge.Id, playerAliasKey, gameType.Id);
            VerticalAlignment = badgeCellContent.VerticalAlignment;
            HorizontalAlignment = badgeCellContent.HorizontalAlignment;

            // Each handler gets this instance as h, so the lambda captures nothing. The
            // subscription is skipped when the event source is null.
            context.PlayerBadgeActivated?.Subscribe(badgeCellContent.Badge.Id, playerAliasKey, gameType.GameTypesRange, this, h => h.OnBadgeActivated());
            context.PlayerBadgeDeactivated?.Subscribe(badgeCellContent.Badge.Id, playerAliasKey, gameType.GameTypesRange, this, h => h.OnBadgeDeactivated());
        }

        public void OnBadgeDeactivated()
        {
            // Returning when the state is unchanged avoids flagging a redraw for nothing.
            if (!IsVisible) return;
            IsVisible = false;
            RequiresUpdate = true;
        }

        public void OnBadgeActivated()
        {
            if (IsVisible) return;
            IsVisible = true;
            RequiresUpdate = true;
        }

        public override FrameworkElement GetRootView()
        {
            // The badge tooltip is shown only when no popup is attached, meaning IsPopupAssigned
            // is false or the assigned popup id is 0.
            return !IsVisible ?
                new FrameworkElement { Visibility = Visibility.Collapsed } :
                SetProperties(new BadgeViewLogical(badgeCellContent.Badge) { DisplayTooltip = !badgeCellContent.IsPopupAssigned || badgeCellContent.AssignedPopupId == 0 }
                .GetRootView());
        }
    }
}
