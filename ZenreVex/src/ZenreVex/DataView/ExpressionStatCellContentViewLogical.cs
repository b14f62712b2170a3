/*
 * Shows one expression stat's value as cell text, colored by the configured color ranges. Update
 * finds the stat by id, evaluates its expression against the player's stat data and formats the
 * result. It runs once in the constructor and again on each stat-changed event for this entity.
 * When the color ranges depend on another stat, a filter-change subscription recolors the text
 * from that stat's value without changing the text. The next Update replaces that color.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Placeholders;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class ExpressionStatCellContentViewLogical : TextBlockLogical
    {
        private readonly StatCellContent<ExpressionStat> statCellContent;

        private readonly StatisticsViewData data;

        private readonly ViewState context;

        private ExpressionStat expressionStat;

        public ExpressionStatCellContentViewLogical(StatCellContent<ExpressionStat> statCellContent, StatisticsViewData data, ViewState context)
        {
            this.statCellContent = statCellContent;
            this.data = data;
            this.context = context;
            // Update runs before any subscription, so Text and color are set even if no event ever
            // fires.
            Update();

            // Editable views subscribe, and read-only views also subscribe when on-the-fly
            // updating is configured. The handler recomputes the text and flags a redraw.
            if (!context.IsReadOnly || ConfigHudGeneral.I.UpdateOnTheFly)
                context.ExpressionStatChanged?.Subscribe(statCellContent.EntityId, data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, h =>
                {
                    h.Update();
                    h.RequiresUpdate = true;
                });

            VerticalAlignment = statCellContent.VerticalAlignment;
            HorizontalAlignment = statCellContent.HorizontalAlignment;

            if (this.statCellContent.ColorRangesDependancyId != 0 && this.statCellContent.ColorRanges != null)
            {
                // The dependency subscription is made only when there is a dependency id and at
                // least one range.
                if ((this.statCellContent.ColorRanges?.Count ?? 0) > 0) context.FiltersChanged?.Subscribe(this.statCellContent.ColorRangesDependancyId,
                    data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, h => h.OnColoraDependancyFilterDataChanged());
            }
        }

        /// <summary>
        /// Set statCellContent color if colorRanges are related to other stat.
        /// </summary>
        public void OnColoraDependancyFilterDataChanged()
        {
            // If the dependency stat has no data, GetColor is given null. When no color comes
            // back, the current foreground is kept, and the check below then returns without
            // flagging an update.
            var newColor = ColorRangesHelper.GetColor(statCellContent.ColorRanges, data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ?? FontOptions.Foreground;
            if (newColor == null || newColor == FontOptions.Foreground)
                return; //Nothing need to be updated
            FontOptions.Foreground = newColor;
            RequiresUpdate = true;
        }

        public void Update()
        {
            // Each Update starts from a clone of the configured or default font options, so a
            // color picked in an earlier run does not carry over.
            FontOptions = (this.statCellContent.FontOptions ?? ZenreVex.Common.FontOptions.Default).Clone();
            expressionStat = statCellContent.EntityId.FindEntity<ExpressionStat>();
            var value = expressionStat != null ? ExpressionHelper.TryEvaluate(expressionStat.Expression, data.GameTypeStatData) : null;
            // "--" is shown in three cases: the value is null or NaN; the context is loaded and
            // the stat depends on the board or on hole cards; or the stat is locked and its pack
            // id is not valid in this context.
            if (value == null || double.IsNaN(Convert.ToDouble(value, CultureInfo.InvariantCulture)) ||
                context.IsLoaded && expressionStat != null && (expressionStat.DependsOnBoard() || expressionStat.DependsOnHoleCardsPs()) ||
                expressionStat != null && expressionStat.IsLocked && !context.IsValidName(expressionStat.PackId))
                Text = "--";
            else
            {
                if (double.IsInfinity(Convert.ToDouble(value, CultureInfo.InvariantCulture)))
                    Text = "∞";
                else
                {
                    var statValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    // With Display99InsteadOf100 on, a value almost equal to 100 is shown as 99.
                    if (ConfigDataViewGeneral.Instance.Display99InsteadOf100 && global::Common.DoubleExtensions.IsAlmostEqual(statValue, 100))
                        statValue = 99;
                    // Values below MaxValueToDisplayOneDecimal keep one decimal and others are
                    // rounded to whole numbers. With a threshold of 10, 7.46 shows "7.5" and 23.6
                    // shows "24".
                    Text = (statValue < ConfigDataViewGeneral.Instance.MaxValueToDisplayOneDecimal ? Math.Round(statValue, 1).ToString(CultureInfo.InvariantCulture) : Math.Round(statValue).ToString(CultureInfo.InvariantCulture)).AddPrecedingZeroIfNeeded(context);
                    // Above 1,000 this text is replaced by the BigNumberHelper format of the value
                    // truncated to int.
                    if (statValue > 1_000)
                        Text = BigNumberHelper.GetFormatted((int)statValue);
                    // This color comes from the raw evaluated value, not from the 99 substitute.
                    if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
                        FontOptions.Foreground = ColorRangesHelper.GetColor(statCellContent.ColorRanges, Convert.ToDouble(value, CultureInfo.InvariantCulture)) ?? FontOptions.Foreground;
                }
            }

            // This block runs for every outcome, including "--", and overrides the color chosen
            // above. When the context is not loaded and there is a dependency id, the dependency
            // stat's value drives the color. Otherwise the stat's own value drives it, with null
            // taken as 0. A loaded context uses only the first two ranges.
            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                var value2 = !context.IsLoaded && statCellContent.ColorRangesDependancyId != 0 ? data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble() : Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture);
                FontOptions.Foreground = ColorRangesHelper.GetColor(context.IsLoaded ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges, value2) ?? FontOptions.Foreground;
            }
        }

        public override FrameworkElement GetRootView()
        {
            var root = ((TextBlock)base.GetRootView());
            root.ToolTip = expressionStat?.Name ?? $"Expression stat not found ({statCellContent.EntityId})";
            root.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            // Block line height equal to the font size keeps the line no taller than the text.
            root.LineHeight = root.FontSize;
            return SetProperties(root);
        }

        public override string ToString() => $"{Text} [ES: {expressionStat?.Name}]";
    }
}
