/*
 * Builds the hover popup for a preflop stat: an optional preflop range diagram header, a grid of
 * the stat value with its raise and call totals, the value versus hero and the next and final
 * action stats, a bet sizing section, and a tier-locked block with next villain actions, frequency
 * and action profit. The constructor fills everything in one pass in a fixed order, and each
 * helper appends its section to the popup's children, so the order of calls sets the vertical
 * layout. Data, Context, Filter and FilterId come from the base class and are shared by every
 * helper.
 */
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using MaterialBrataRo;
using Placeholders;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView {
  public class PreflopStatPopupView: StatPopupView {

    public PreflopStatPopupView(int filterId, StatisticsViewData data, ViewState context, Filter customFilter = null) : base(filterId, data, context, customFilter) {
      // The range diagram header is built only for games outside the Omaha family; when the
      // context is loaded it is capped at 430 units wide with an 8-unit margin.
      if (!data.IsOmahaFamily) {
        var header = CreateHeader();
        if (context.IsLoaded) {
          header.MaxWidth = 430d;
          header.Margin = new Thickness(8d);
        }
      }
      var grid = new Grid().AddColumns(5, GridLength.Auto).AddRows(5, GridLength.Auto);
      Children.Add(grid);
      AddNextActionStats(grid, 0);

      grid.AddChild(TitleTextBlock("Stat Value"), 0, 1);
      grid.AddChild(StatTextBlock(Data.StatData.StatValue.ValueString, Data.StatData.Opportunities), 1, 1);
      // When the stat has no preflop diagram data, an empty PreflopDiagramDataMemoryLight stands
      // in, so the Raise Total and Call Total cells still render instead of failing on null.
      grid.AddChild(StatTextBlock("Raise Total", (Data.StatData.PreflopDiagramData ?? new PreflopDiagramDataMemoryLight()).RaiseStatValue.ValueString,
        (Data.StatData.PreflopDiagramData ?? new PreflopDiagramDataMemoryLight()).RaiseOpps), 2, 1).WithMargin(16, 0, 0, 0);
      grid.AddChild(StatTextBlock("Call Total", (Data.StatData.PreflopDiagramData ?? new PreflopDiagramDataMemoryLight()).CallStatValue.ValueString,
        (Data.StatData.PreflopDiagramData ?? new PreflopDiagramDataMemoryLight()).CallOpps), 3, 1).WithMargin(16, 0, 0, 0);

      grid.AddChild(TitleTextBlock("Vs Hero"), 0, 2);
      StatValue vsHeroStatValue = Data.StatData.VsHeroStatValue(context.ColumnCount);
      grid.AddChild(StatTextBlock(vsHeroStatValue.ValueString, vsHeroStatValue.Opps), 1, 2).WithPreflopDiagramOnHover(new PreflopDiagramOptions(filterId), data, context);

      AddFinalStats(grid, 3);

      AddBetSizing();

      var expander = new EdgeBorder();
      // The action profit block is locked for accounts below tier 2, and its contents are only
      // built when it is unlocked.
      expander.IsLocked = !AccessGuard.IsTier2();
      this.AddChild(expander);


      if (!expander.IsLocked) {
        var actionProfitGrid = new Grid().AddColumns(5, GridLength.Auto).AddRows(4, GridLength.Auto).WithMargin(0, 4, 0, 0);
        expander.Content = actionProfitGrid;

        AddNextVillainActionsConsideringLimpFilter(actionProfitGrid, 0);
        // Frequency is skipped when a custom filter is in use, which leaves row 1 of the action
        // profit grid empty.
        if (!context.GetUseCustomFilter()) {
          AddFrequency(actionProfitGrid, 1);
        }

        AddActionProfit(0d, 0, actionProfitGrid, 2);
        var betSizing = Filter.GetBetSizingOptions();
        // The details expander needs non-empty diagram data, at least one configured profit range
        // or bet sizing option, and a filter that is not a fold filter.
        if (Data.StatData.PreflopDiagramData != null && !Data.StatData.PreflopDiagramData.IsEmpty()) {
          if (ConfigPreflopDiagram.Instance.ActionProfitRanges.Count + (betSizing?.Count ?? 0) > 0) {
            if (!Filter.IsFoldFilter()) {
              var expand = new MaterialExpander {
                Header = "ACTION PROFIT DETAILS",
                HorizontalAlignment = HorizontalAlignment.Left,
                Foreground = HeaderFontOptions.Foreground.ToBrush(),
                FontSize = HeaderFontOptions.FontSize,
                ExpanderArrowBrush = HeaderFontOptions.Foreground.ToBrush(),
              };

              // For the hero the details start collapsed and are not saved; for other players the
              // open or closed state is kept in the popup config.
              if (context.IsHero) {
                expand.IsExpanded = false;
              } else {
                expand.SaveExpansionState(ConfigPopupsOnStats.Instance, "IsPreflopActionProfitDetailsExpanded");
              }


              var detailsGrid = new Grid().AddColumns(4, GridLength.Auto);
              actionProfitGrid.AddChild(expand, 0, 4, 0, 5);
              expand.Content = detailsGrid;

              var dictionary = Data.StatData.PreflopDiagramData
                .GetActionProfitGroupData(ConfigPreflopDiagram.Instance.ActionProfitRanges, Filter.IsLastPlayersActionRaise());

              // Each range that has data appends its own row and fills columns 0 and 1 with the
              // range name and its average profit rounded to two places, green or red by sign.
              // Ranges with no data leave no gap.
              foreach (var range in ConfigPreflopDiagram.Instance.ActionProfitRanges) {
                var stat = dictionary.GetValue(range);
                if (stat != null) {
                  detailsGrid.AddRows(1);
                  detailsGrid.AddChild(TitleTextBlock(range.Name), 0, detailsGrid.RowDefinitions.Count - 1);
                  var valueTextBlock = detailsGrid.AddChild(new TextBlock {
                    Text = stat.ActionProfitAverage.Rounded(2).ToString(CultureInfo.InvariantCulture),
                  }.WithFontOptions(stat.ActionProfitAverage >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions), 1, detailsGrid.RowDefinitions.Count - 1);
                  valueTextBlock.WithPreflopDiagramOnHover(new PreflopDiagramOptions(filterId), data, context, false, preflopRange: range.PreflopRange).WithMargin(16, 0, 0, 0);
                }
              }

              // Bet sizings fill columns 2 and 3 from the top with their own row counter, so they
              // sit beside the range list. For example, three ranges with data take rows 0 to 2 on
              // the left and two sizings with cases take rows 0 and 1 on the right.
              if (betSizing?.Count > 0) {
                var row = 0;
                foreach (var betSizeOption in betSizing) {
                  var casesOppsNextData = Data.StatData.BetSizingDataSet?.GetCaseOppNextData(betSizeOption.IdShort);
                  // Sizings with no data set or with zero cases are skipped and do not advance the
                  // row counter.
                  if (casesOppsNextData != null && casesOppsNextData.CaseOpps.Cases != 0) {
                    if (detailsGrid.RowDefinitions.Count <= row) {
                      detailsGrid.AddRows(1, GridLength.Auto);
                    }
                    detailsGrid.AddRows(1, GridLength.Auto);
                    detailsGrid.AddChild(TitleTextBlock(betSizeOption.Description), 2, row).WithMargin(32, 0, 0, 0);
                    var valueTextBlock = detailsGrid.AddChild(new TextBlock {
                      Text = casesOppsNextData.ActionProfitAverage.Rounded(2).ToString(CultureInfo.InvariantCulture),
                    }.WithFontOptions(casesOppsNextData.ActionProfitAverage >= 0 ? AmountWonPositiveFontOptions : AmountWonNegativeFontOptions), 3, row);
                    valueTextBlock.WithPreflopDiagramOnHover(new PreflopDiagramOptions(filterId), data, context, false, preflopRange: null,
                      betSizingId: betSizeOption.IdShort).WithMargin(16, 0, 0, 0);
                    row++;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds the preflop range diagram at the largest allowed size and returns it so the
    /// constructor can limit its width.
    /// </summary>
    FrameworkElement CreateHeader() {
      var preflopOptions = new PreflopDiagramOptions {
        SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id,
        FilterId = FilterId,
      };

        // When the alternative range is both shown and separated, the raise and non-raise diagrams
        // are placed side by side, 16 units apart; otherwise one combined diagram is added.
        if (ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInStatInfo && ConfigPreflopDiagram.Instance.SeparateAlternativeRangeInStatInfo) {
          return
            this
            .AddHorizontalStackPanel()
            .WithChildren(
               new PreflopDiagramViewLogical(preflopOptions, Data, Context, isRaiseDiagram: true).GetRootView().PackIntoClippingBorder(),
               new PreflopDiagramViewLogical(preflopOptions, Data, Context, isRaiseDiagram: false).GetRootView().PackIntoClippingBorder().WithMargin(16, 0, 0, 0))
            .AlignToLeft()
            .WithMargin(0, 8, 0, 0);
        } else {
          return
            this.AddChild(
              new PreflopDiagramViewLogical(preflopOptions, Data, Context).GetRootView()
              .PackIntoClippingBorder()
              .WithMargin(0, 8, 0, 0)
              .AlignToLeft());
        }
    }

    /// <summary>
    /// Adds the next villain actions row. When the filter holds only preflop call actions (a limp),
    /// it shows the big blind's raise/check split against the limp instead.
    /// </summary>
    protected void AddNextVillainActionsConsideringLimpFilter(Grid grid, int row) {
      if (!Filter.ContainsOnlyPreflopCallActions()) {
        AddNextVillActions(grid, row);
        return;
      }

      var nextActionStatDataSet = Data.StatData.NextActionsStatDatas;

      // The limp view needs the next action data to exist and to have villain bet or check
      // opportunities; in every other case it falls back to the generic next villain actions.
      if (nextActionStatDataSet != null && nextActionStatDataSet.HasVillBetCheckOpps) {
        grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);
        grid.AddChild(TitleTextBlock("RX"), 1, row).WithMargin(16, 0, 0, 0);
        grid.AddChild(
          StatTextBlock(nextActionStatDataSet.NextVillOnBBRaiseAgainstLimp.ValueString + "/" + nextActionStatDataSet.NextVillOnBBCheckAgainstLimp.ValueString,
            nextActionStatDataSet.NextVillOnBBAgainstLimpOpps),
          2, row);
      } else {
        AddNextVillActions(grid, row);
      }
    }

    /// <summary>
    /// Adds a collapsible Bet Sizing section with one row per sizing option from the filter,
    /// showing the stat and its opportunities. Hovering the value shows the diagram limited to that
    /// sizing.
    /// </summary>
    protected void AddBetSizing() {
      var sizing = Filter.GetBetSizingOptions();
      if (sizing.Count == 0) {
        return;
      }
      var innerGrid = new Grid().AddColumns(4, GridLength.Auto);


      // The expander is attached on the first sizing that qualifies, so no empty section appears
      // when no sizing has cases.
      var added = false;
      if (Data.StatData.BetSizingDataSet != null) {
        var isFoldFilter = Filter.IsFoldFilter();
        var index = 0;
        for (var i = 0; i < sizing.Count; i++) {
          var option = sizing[i];
          var stat = Data.StatData.BetSizingDataSet.GetStatValue(option.IdShort);
          // Under a fold filter every sizing is listed, even one with zero cases.
          if (stat.Cases != 0 || isFoldFilter) {
            if (!added) {
              this.AddChild(innerGrid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing")).SaveExpansionState(ConfigPopupsOnStats.Instance, "IsBetSizingsExpanded")).WithMargin(0, 8, 0, 0);
              added = true;
            }

            innerGrid.AddRows(1);
            // index counts only the rows added, while i walks every option, so skipped options
            // leave no blank rows.
            innerGrid.AddChild(TitleTextBlock(option.Description), 0, index).AlignLeftCenter();

            innerGrid.AddChild(StatTextBlock(stat.ValueString, stat.Opps), 1, index)
            .AlignLeftCenter().
            WithMargin(8, 0, 0, 0).
            WithPreflopDiagramOnHover(new PreflopDiagramOptions(FilterId), Data, Context, false, betSizingId: option.IdShort);

            var nextHerosActions = Data.StatData.BetSizingDataSet.GetNexHerosAction(option.IdShort);
            if (nextHerosActions != null) {
              // FCR shows the hero's next fold/call/raise values and BX shows bet/check. Each uses
              // the opportunity count of its fold or check value.
              innerGrid.AddChild(StatTextBlock("→ FCR", nextHerosActions.HeroFoldsValue.ValueString + "/" + nextHerosActions.HeroCallsValue.ValueString + "/" + nextHerosActions.HeroRaisesValue.ValueString, nextHerosActions.HeroFoldsValue.Opps), 2, index)
                  .WithMargin(8, 0, 0, 0);

              innerGrid.AddChild(StatTextBlock("BX", nextHerosActions.HeroBetsValue.ValueString + "/" + nextHerosActions.HeroChecksValue.ValueString, nextHerosActions.HeroChecksValue.Opps), 3, index)
              .WithMargin(16, 0, 0, 0);
            }

            index++;
          }
        }
      }
    }
  }
}
