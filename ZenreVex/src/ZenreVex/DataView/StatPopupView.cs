/*
 * Base panel for a statistics popup that turns StatisticsViewData into rows of grey titles and
 * white values. The protected helpers either place label and value TextBlocks at given grid
 * columns and rows, or append horizontal stack panels directly to this panel, so derived views
 * choose between a grid layout and a flowing one. The constructor stores the data, resolves the
 * Filter and may add a notes view as the first child. Any child a derived constructor adds comes
 * after it, because base constructors run first. Value TextBlocks append an opportunity count only
 * when it lies between 1 and the configured maximum.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using System.Globalization;
using Common;
using System.Windows;

namespace ZenreVex.DataView
{
    public class StatPopupView : StackPanel
    {
        /// <summary>
        /// Every helper reads from this. StatData holds the figures, while Psd together with
        /// GameTypeProfile supplies the hand count used for per-10000 frequencies.
        /// </summary>
        protected readonly StatisticsViewData Data;
        protected readonly Placeholders.ViewState Context;

        public int FilterId { get; set; }
        public Filter Filter { get; set; }

        public FontOptions StatValueFontOptions = new FontOptions {FontSize = 16, Foreground = "White" };
        public FontOptions StatTitleFontOptions = new FontOptions {FontSize = 16, Foreground = "#7F7F7F" };

        /// <summary>
        /// Profit values pick between these two by sign, and zero counts as positive.
        /// </summary>
        public FontOptions AmountWonPositiveFontOptions = new FontOptions {FontSize = 16, Foreground = "#11bb73" };
        public FontOptions AmountWonNegativeFontOptions = new FontOptions { FontSize = 16, Foreground = "#e53e74" };

        public FontOptions HeaderFontOptions = new FontOptions {FontSize = 16, Foreground = "#7F7F7F", IsBold = true };

        public StatPopupView(int filterId, StatisticsViewData data, Placeholders.ViewState context, Filter customFilter = null)
        {
            Data = data;
            Context = context;
            FilterId = filterId;
            // An explicit customFilter takes precedence; otherwise the filter is looked up from
            // filterId.
            Filter = customFilter ?? filterId.FindEntity<Filter>();


            // The notes view is skipped entirely when the context uses a custom filter.
            if (!context.GetUseCustomFilter())
                this.AddChild(new StatNotesDialogView(filterId, data, context));
        }

        /// <summary>
        /// Grid layout puts the won-hand title in column 0 and its value in column 1, while columns
        /// 2 and 3 each hold a title and value pair inside one stack panel.
        /// </summary>
        protected void AddFinalStats(Grid grid, int row)
        {
            grid.AddChild(TitleTextBlock("Won Hand"), 0, row);
            grid.AddChild(StatTextBlock(Data.StatData.WonHandStatValue), 1, row);

            grid.AddHorizontalStackPanel(2, row, 1).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("Went to SD"),
                StatTextBlock(Data.StatData.WentToSdStatValue));

            grid.AddHorizontalStackPanel(3, row, 1).WithMargin(16, 0, 0, 0).WithChildren(TitleTextBlock("Won at SD"),
                StatTextBlock(Data.StatData.WonAtSdStatValue));
        }

        /// <summary>
        /// Flowing variant that appends the three figures as one horizontal row on this panel and
        /// returns that row.
        /// </summary>
        protected StackPanel AddFinalStats()
        {
            return this.AddHorizontalStackPanel().WithChildren(
            StatTextBlock("Won hand ", Data.StatData.WonHandStatValue),
            StatTextBlock("Went to sd ", Data.StatData.WentToSdStatValue).WithMargin(16, 0, 0, 0),
            StatTextBlock("Won at sd", Data.StatData.WonAtSdStatValue).WithMargin(16, 0, 0, 0));
        }

        /// <summary>
        /// Fills columns 0–4 of one grid row: label, total title, total value, and optionally the
        /// weak title and weak value supplied by the caller.
        /// </summary>
        protected void AddActionProfit(double weakActionProfitAvg, double weakActionProfitDispersion, Grid grid, int row)
        {
            grid.AddChild(TitleTextBlock("Action Profit (evbb)"), 0, row);

            // With no cases there is no average to compute, so "--" is shown and the weak part is
            // skipped; passing 0 as opps also suppresses the count.
            if (Data.StatData.Cases == 0)
            {
                grid.AddChild(TitleTextBlock("Total"),
                    1, row).WithMargin(16, 0, 0, 0);
                grid.AddChild(StatTextBlock("--", 0),
                    2, row);
                return;
            }

            // The average per case is rounded to two decimals, so 3.756 displays as 3.76, while
            // the dispersion beside it is rounded to a whole number, shown as "(±n)".
            var actionProfitAvg = Math.Round((double)(Data.StatData.ActionProfit / Data.StatData.Cases), 2);
            grid.AddChild(TitleTextBlock("Total"),
                1, row).WithMargin(16, 0, 0, 0);
            grid.AddChild(new TextBlock()
                .WithInlines(
                    new Run(" " + actionProfitAvg.ToString(CultureInfo.InvariantCulture)).WithFontOptions(
                        actionProfitAvg >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions),
                    new Run($" (±{Math.Round((double)Data.StatData.ActionProfitDispersion)})")
                        .WithFontOptions(StatValueFontOptions)),
                2, row);

            // The weak pair appears when either weak figure is not almost zero and the average is
            // a number. The weak average is printed unrounded, exactly as passed.
            if (!weakActionProfitAvg.IsAlmostZero() || !weakActionProfitDispersion.IsAlmostZero())
            {
                if (!double.IsNaN(weakActionProfitAvg))
                {
                    grid.AddChild(TitleTextBlock("Weak"), 3, row).WithMargin(16, 0, 0, 0);

                    grid.AddChild(new TextBlock()
                            .WithInlines(
                                new Run(weakActionProfitAvg.ToString(CultureInfo.InvariantCulture)).WithFontOptions(
                                    weakActionProfitAvg >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions),
                                new Run($" (±{Math.Round(weakActionProfitDispersion)})")
                                    .WithFontOptions(StatValueFontOptions)),
                        4, row);
                }
            }
        }

        /// <summary>
        /// Only columns 0, 2 and 3 are used, leaving column 1 empty in this row. The FCR count uses
        /// the opps of the folds value and the BX count uses the opps of the checks value.
        /// </summary>
        protected void AddNextActionStats(Grid grid, int row = 0)
        {
            // A missing set is replaced by an empty one so the check below can run without a null
            // test.
            var stat = Data.StatData.NextActionsStatDatas ?? new NextActionStatDataSet();
            {
                if (stat.HasOppsOnHerosAction())
                {
                    grid.Add(TitleTextBlock("Next actions"),
                        0, row);

                    grid.AddHorizontalStackPanel(2, row, 1).WithMargin(16, 0, 0, 0).WithChildren(
                        TitleTextBlock("FCR"), StatTextBlock(stat.HeroFoldsValue.ValueString + "/" + stat.HeroCallsValue.ValueString + "/" + stat.HeroRaisesValue.ValueString, stat.HeroFoldsValue.Opps));

                    grid.AddHorizontalStackPanel(3, row, 1).WithMargin(16, 0, 0, 0).WithChildren(
                        TitleTextBlock("BX"), StatTextBlock(stat.HeroBetsValue.ValueString + "/" + stat.HeroChecksValue.ValueString, stat.HeroChecksValue.Opps));
                }
            }
        }

        protected StackPanel AddNextActionStats()
        {
            var stat = Data.StatData.NextActionsStatDatas ?? new NextActionStatDataSet();
            if (stat != null && stat.HasOppsOnHerosAction())
            {
                return this.AddHorizontalStackPanel().WithChildren(
                    TitleTextBlock("Next actions : FCR"),
                    StatTextBlock(stat.HeroFoldsValue.ValueString + "/" + stat.HeroCallsValue.ValueString + "/" + stat.HeroRaisesValue.ValueString, stat.HeroFoldsValue.Opps).WithMargin(8, 0, 0, 0),
                    TitleTextBlock("BX").WithMargin(16, 0, 0, 0),
                    StatTextBlock(stat.HeroBetsValue.ValueString + "/" + stat.HeroChecksValue.ValueString, stat.HeroChecksValue.Opps).WithMargin(8, 0, 0, 0));
            }

            // The returned panel is not attached to this view, so callers always get a non-null
            // panel but nothing is displayed.
            return new StackPanel();
        }

        protected TextBlock TitleTextBlock(string text)
        {
            return text.ToTextBlock(StatTitleFontOptions).AlignLeftCenter();
        }

        protected Run TitleInline(string text)
        {
            return text.ToRun(StatTitleFontOptions);
        }

        protected TextBlock StatTextBlock(StatValue statValue)
        {
            return StatTextBlock(statValue.ValueString, statValue.Opps);
        }

        /// <summary>
        /// The count is appended only for 0 &lt; opps ≤ MaxOppsToShowOpps. For example, with a
        /// maximum of 100, opps of 40 adds " 40" (or " (40)"), while 0 or 150 add nothing.
        /// </summary>
        protected TextBlock StatTextBlock(string statValue, long opps)
        {
            var textBlock = new TextBlock();

            textBlock.Inlines.Add(GetStatValueInline(statValue));
            if (opps <= ConfigDataViewGeneral.Instance.MaxOppsToShowOpps && opps > 0)
            {
                textBlock.Inlines.Add(GetOppsInline(opps));
            }
            return textBlock.AlignLeftCenter();
        }

        protected TextBlock StatTextBlock(string statTitle, string statValue, long opps)
        {
            var textBlock = new TextBlock();
            textBlock.Inlines.Add(statTitle.ToRun(StatTitleFontOptions));
            textBlock.Inlines.Add(GetStatValueInline(statValue));

            if (opps <= ConfigDataViewGeneral.Instance.MaxOppsToShowOpps && opps > 0)
            {
                textBlock.Inlines.Add(GetOppsInline(opps));
            }

            return textBlock.AlignLeftCenter();
        }

        protected TextBlock StatTextBlock(string title, StatValue statValue)
        {
            return StatTextBlock(title, statValue.ValueString, statValue.Opps);
        }

        protected Run GetStatValueInline(string statValue)
        {
            // The leading space separates the value from a title run placed before it in the same
            // TextBlock.
            return (" " + statValue).ToRun(StatValueFontOptions);
        }

        protected Run GetOppsInline(long opps)
        {
            // Brackets are added only when IsOpportunitiesInScopes is set; the null branches
            // concatenate as empty text. Colour and size come from configuration rather than the
            // FontOptions fields.
            var Opps = new Run
            {
                Text = " " + (ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? "(" : null) + opps + (ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? ")" : null),
                Foreground = global::Common.BrushCache.Default.GetBrush(ConfigDataViewGeneral.Instance.OppsForegroundBrush),
                FontSize = ConfigDataViewGeneral.Instance.OppsFontSize,
                FontFamily = FontProvider.Arial
            };
            return Opps;
        }

        protected TextBlock GetHeaderTextBlock(string title)
        {
            // Headers are upper-cased and use the bold grey header options.
            return title.ToUpper().ToTextBlock(HeaderFontOptions);
        }

        /// <summary>
        /// Unlike the hero version, a null set is skipped outright. This row fills columns 0–4,
        /// taking counts from the villain folds and checks values.
        /// </summary>
        protected void AddNextVillActions(Grid grid, int row)
        {
            var stat = Data.StatData.NextActionsStatDatas;
            if (stat != null)
            {
                if (stat.HasOppsOnVillsAction())
                {
                    grid.AddChild(TitleTextBlock("Next Villain Actions"),
                        0, row);

                    grid.AddChild(TitleTextBlock("FCR"),
                        1, row).WithMargin(16, 0, 0, 0);
                    grid.AddChild(StatTextBlock(stat.VillFoldsValue.ValueString + "/" + stat.VillCallsValue.ValueString + "/" + stat.VillRaisesValue.ValueString, stat.VillFoldsValue.Opps),
                        2, row);

                    grid.AddChild(TitleTextBlock("BX"),
                        3, row).WithMargin(16, 0, 0, 0);
                    grid.AddChild(StatTextBlock(stat.VillBetsValue.ValueString + "/" + stat.VillChecksValue.ValueString, stat.VillChecksValue.Opps),
                        4, row);
                }
            }
        }

        /// <summary>
        /// Counts are scaled to a rate per 10000 hands and rounded to two decimals, so 25 cases
        /// over 40000 hands shows 6.25. The math is floating-point, so a zero hand count yields
        /// Infinity or NaN text rather than an exception.
        /// </summary>
        protected void AddFrequency(Grid grid, int row)
        {
            grid.AddChild(TitleTextBlock("Frequency (per 10000 hands)"), 0, row);

            grid.AddChild(TitleTextBlock("Cases"),
                1, row).WithMargin(16, 0, 0, 0);
            grid.AddChild(StatTextBlock(Math.Round(Data.StatData.Cases * 10000d / Data.Psd.GetHandsCount(Data.GameTypeProfile.Id), 2).ToString(CultureInfo.InvariantCulture), 0),
                2, row);

            grid.AddChild(TitleTextBlock("Opportunities"),
                3, row).WithMargin(16, 0, 0, 0);
            grid.AddChild(StatTextBlock(Math.Round(Data.StatData.Opportunities * 10000d / Data.Psd.GetHandsCount(Data.GameTypeProfile.Id), 2).ToString(CultureInfo.InvariantCulture), 0),
                        4, row);
        }

        /// <summary>
        /// Same two rates as the grid version, written as one sentence-like line appended to this
        /// panel.
        /// </summary>
        protected void AddFrequency()
        {
            this.AddChild(new TextBlock().WithInlines(
               this.GetStatValueInline(Math.Round(Data.StatData.Cases * 10000d / Data.Psd.GetHandsCount(Data.GameTypeProfile.Id), 2).ToString(CultureInfo.InvariantCulture)),
               this.TitleInline(" cases and "),
               this.GetStatValueInline(Math.Round(Data.StatData.Opportunities * 10000d / Data.Psd.GetHandsCount(Data.GameTypeProfile.Id), 2).ToString(CultureInfo.InvariantCulture)),
               this.TitleInline(" opportunities per 10000 hands")));
        }

        /// <summary>
        /// Rows are added until the requested index exists. For example, row 3 on a grid with 2
        /// rows adds 3 + 1 − 2 = 2 rows. The title gets no left margin only in column 0. The value
        /// goes in the next column, rounded to two decimals and coloured by sign, and is returned
        /// so the caller can adjust it further.
        /// </summary>
        public TextBlock AddActionProfitDetail(string title, double actionProfit, Grid grid, int column, int row)
        {
            if (grid.RowDefinitions.Count <= row)
            {
                grid.AddRows(row + 1 - grid.RowDefinitions.Count);
            }
            grid.AddChild(TitleTextBlock(title), column, row)
                .WithMargin(column == 0 ? 0 : 16, 0, 0, 0);

            var actionProfitTextBlock = new TextBlock { Text = actionProfit.Rounded(2).ToString(CultureInfo.InvariantCulture) }
                .WithFontOptions(actionProfit >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions);
            grid.AddChild(actionProfitTextBlock, column + 1, row).WithMargin(16, 0, 0, 0);
            return actionProfitTextBlock;
        }
    }
}
