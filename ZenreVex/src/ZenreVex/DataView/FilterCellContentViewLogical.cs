/*
 * Builds and refreshes the text in one statistics cell for a filter entity: a main value, optional
 * opportunity counts and an optional "vs hero" value, each with its own font and opacity. The
 * constructor stores the cell's grid position and looks up the filter. It then calls Update to
 * turn the view data and config into the public display fields, and subscribes to filter-change
 * notifications. OnFilterDataChanged recomputes those fields and
 * OnColoraDependancyFilterDataChanged recolors them, and both set RequiresUpdate so the view is
 * rebuilt. UpdateRootView converts the fields into TextBlock runs, GetRootView creates that
 * TextBlock, and AssignPopup attaches hover or click popups chosen from config and from whether
 * data was computed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The public fields are the computed display state. Update also sets m_Data and m_Context,
    /// which the rendering, popup and change handlers read, so Update has to run before any of
    /// them.
    /// </summary>
    public class FilterCellContentViewLogical : FrameworkElementLogical, IAssignPopupHelper
    {
        private readonly int m_Column;
        private readonly int m_Row;
        private readonly int m_ColumnSpan;
        private readonly int m_RowSpan;
        private readonly Filter m_Filter;

        public FontOptions Font;
        public FontOptions VsHeroFont;
        public string StatValueString;
        public bool ShowOpportunities;
        public int Opportunities;
        public FontOptions OpportunitiesFontOptions;
        public bool ShowVsHeroStatValue;
        public bool SubstituteByVsHero;
        public bool ShowVsHeroOpportunities;
        public string StatValueStringVsHero;
        public int OpportunitiesVsHero;
        
        private StatCellContent m_Statistic;
        private StatisticsViewData m_Data;
        private ViewState m_Context;

        /// <summary>
        /// True only when the view is loaded and the filter depends on the board or on hole cards.
        /// In that case Update ignores stat data and shows "--", and AssignPopup attaches no
        /// default popup.
        /// </summary>
        private bool m_DoNotUpdateInScopeHandsInRange;

        /// <summary>
        /// Both opacities start at 1. Update only lowers them, to the small-sample opacity, when
        /// data is missing or the opportunity count is under the configured threshold.
        /// </summary>
        private double m_dblOpacity = 1;
        private double m_dblVsHeroOpacity = 1;

        public FilterCellContentViewLogical()
        {
            // noop
        }

        public FilterCellContentViewLogical(StatCellContent statCellContent, StatisticsViewData data, ViewState context, int column, int row, int columnSpan, int rowSpan)
        {
            m_Statistic = statCellContent;
            m_Column = column;
            m_Row = row;
            m_ColumnSpan = columnSpan;
            m_RowSpan = rowSpan;
            m_Filter = statCellContent.EntityId.FindEntity<Filter>();
            
            Update(statCellContent, data, context);

            // The main subscription is made in editable contexts, or in read-only ones when the
            // HUD updates on the fly. The callback receives this instance and calls
            // OnFilterDataChanged.
            if (!context.IsReadOnly || ConfigHudGeneral.I.UpdateOnTheFly)
            {
                context.FiltersChanged?.Subscribe(statCellContent.EntityId, data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, x => x.OnFilterDataChanged());
            }

            // A second subscription watches the filter that drives the color ranges, so the color
            // can change without recomputing the value. It is made only when such a dependency and
            // at least one range exist.
            if (statCellContent.ColorRangesDependancyId != 0 && statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                context.FiltersChanged?.Subscribe(statCellContent.ColorRangesDependancyId, data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, x => x.OnColoraDependancyFilterDataChanged());
            }
        }

        public void Update(StatCellContent statCellContent, StatisticsViewData data, ViewState context)
        {
            m_Statistic = statCellContent;
            m_Data = data;
            m_Context = context;
            // Font is written later (Foreground from color ranges), so it is taken from a Clone
            // rather than used as the cell's own options. VsHeroFont is the same font, underlined.
            Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
            VsHeroFont = Font.Clone();
            VsHeroFont.IsUnderlined = true;
            VerticalAlignment = statCellContent.VerticalAlignment;
            HorizontalAlignment = statCellContent.HorizontalAlignment;
            m_DoNotUpdateInScopeHandsInRange = context.IsLoaded && m_Filter != null && (m_Filter.DependsOnBoard() || m_Filter.DependsOnHoleCardsPs());
            var statData = m_DoNotUpdateInScopeHandsInRange ? null : data.GameTypeStatData?.GetStatData(statCellContent.EntityId);
            // && binds tighter than ||, so a locked filter gives the "--" placeholder only when
            // the context rejects its PackId. Missing data or a missing filter give the
            // placeholder on their own.
            if (statData == null || m_Filter == null || m_Filter.IsLocked && !context.IsValidName(m_Filter.PackId))
            {
                StatValueString = "--";
                m_dblOpacity = ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample;
            }
            else
            {
                if (statData.Opportunities < ConfigDataViewGeneral.Instance.MaxOppsToEnableStatOpacity)
                {
                    m_dblOpacity = ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample;
                }

                var statValue = StatValueHelper.GetStatValue(statData.Cases, statData.Opportunities);

                StatValueString = statValue.ValueString.AddPrecedingZeroIfNeeded(context);
                Opportunities = statValue.Opps;
                // Counts are shown only for small samples, at most MaxOppsToShowOpps. In read-only
                // (HUD) contexts they also need the HUD ShowOpportunities setting.
                ShowOpportunities = statValue.Opps <= ConfigDataViewGeneral.Instance.MaxOppsToShowOpps && (!context.IsReadOnly || ConfigHudDataView.Instance.ShowOpportunities);
                OpportunitiesFontOptions = new FontOptions 
                { 
                    FontSize = ConfigDataViewGeneral.Instance.OppsFontSize,
                    Foreground = ConfigDataViewGeneral.Instance.OppsForegroundBrush
                };

                var statValueVsHero = statData.VsHeroStatValue(context.ColumnCount);
                // The vs-hero value shows in brackets only when all of these hold: it has a value,
                // the cell does not opt out, auto vs-hero is enabled, and it reaches the minimum
                // opportunities. The setting and the minimum come from the HUD config for
                // read-only contexts and from the popup config otherwise.
                ShowVsHeroStatValue = statValueVsHero.Value.HasValue &&
                                      !m_Statistic.DoNotShowVsHeroStatInScopes &&
                                      (context.IsReadOnly
                                          ? ConfigHudDataView.Instance.ShowAutoVsHero
                                          : ConfigPopupDataView.Instance.ShowAutoVsHero) &&
                                      statValueVsHero.Opps >=
                                      (context.IsReadOnly
                                          ? ConfigHudDataView.Instance.MinOppsToShowAutoVsHero
                                          : ConfigPopupDataView.Instance.MinOppsToShowAutoVsHero);

                OpportunitiesVsHero = statValueVsHero.Opps;

                if (OpportunitiesVsHero < ConfigDataViewGeneral.Instance.MaxOppsToEnableStatOpacity)
                {
                    m_dblVsHeroOpacity = ConfigDataViewGeneral.Instance.StatOpacityInCaseOfSmallSample;
                }

                // Substitution uses the same gates plus a clean (not dirty) context and its own
                // minimum. When it holds, UpdateRootView shows the vs-hero value instead of the
                // main value.
                SubstituteByVsHero = !m_Context.IsDirty &&
                    statValueVsHero.Value.HasValue &&
                                     !m_Statistic.DoNotSubstituteByVsHeroStat &&
                                     (context.IsReadOnly ? ConfigHudDataView.Instance.ShowAutoVsHero : ConfigPopupDataView.Instance.ShowAutoVsHero) &&
                                     statValueVsHero.Opps >= (context.IsReadOnly ? ConfigHudDataView.Instance.MinOppsToSubstituteByAutoVsHero : ConfigPopupDataView.Instance.MinOppsToSubstituteByAutoVsHero);
                
                ShowVsHeroOpportunities = statValueVsHero.Opps <= ConfigDataViewGeneral.Instance.MaxOppsToShowOpps && (!context.IsReadOnly || ConfigHudDataView.Instance.ShowOpportunities);

                StatValueStringVsHero = statValueVsHero.ValueString.AddPrecedingZeroIfNeeded(context);
            }

            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                // Ranges are applied here only when there is no dependency filter or the view is
                // not yet loaded. Once loaded, only the first two ranges are used. With a
                // dependency, the color comes from that filter's value, and ?? keeps the current
                // foreground when GetColor returns null.
                if (statCellContent.ColorRangesDependancyId == 0 || !context.IsLoaded)
                {
                    Font.Foreground = ColorRangesHelper.GetColor(context.IsLoaded ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges,
                        statCellContent.ColorRangesDependancyId == 0 ? statData?.StatValue?.Value : m_Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ?? Font.Foreground;
                    VsHeroFont.Foreground = ColorRangesHelper.GetColor(context.IsLoaded ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges,
                        statCellContent.ColorRangesDependancyId == 0 ? statData?.VsHeroStatValue(context.ColumnCount)?.Value : m_Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ?? VsHeroFont.Foreground;
                }
            }
        }

        /// <summary>
        /// Clears the inlines and rebuilds them. When neither counts nor a vs-hero value are shown,
        /// it sets Text directly and returns early. Otherwise, for value "45", 12 opps, vs hero
        /// "30" with 8 opps and bracketed counts, the result is "45(12)(30(8))".
        /// </summary>
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var textBlock = (TextBlock)rootView;
            textBlock.Inlines.Clear();
            // The stat-note marker controller is attached only when the context does not use a
            // custom filter.
            if (!m_Context.GetUseCustomFilter())
            {
                StatNoteMarkerVisibilityController.SetStatNoteMarkerVisibilityController(textBlock, new StatNoteMarkerVisibilityController(textBlock, m_Data, m_Statistic.EntityId, m_Column, m_Row, m_ColumnSpan, m_RowSpan));
            }

            if (!SubstituteByVsHero)
            {
                if (!ShowOpportunities && !ShowVsHeroStatValue)
                {
                    textBlock.Text = StatValueString;
                    textBlock.WithFontOptions(Font);
                    // The foreground applied by WithFontOptions is turned back into a brush with
                    // the opacity. FontOptions.Default.Foreground is the fallback when none is
                    // set.
                    textBlock.Foreground = (textBlock.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush(m_dblOpacity);
                    return textBlock;
                }

                textBlock.Inlines.Add(new Run(StatValueString)
                    .WithFontOptions(Font)
                    .WithForegroundOpacity(m_dblOpacity));
                
                if (ShowOpportunities)
                {
                    // Concatenating null gives an empty string, so when counts are not bracketed
                    // they are appended bare: "45" followed by "12".
                    textBlock.Inlines.Add(new Run((ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? "(" : null) + Opportunities + (ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? ")" : null))
                        .WithFontOptions(OpportunitiesFontOptions)
                        .WithForegroundOpacity(m_dblOpacity));
                }

                if (ShowVsHeroStatValue)
                {
                    textBlock.Inlines.Add(new Run("(")
                        .WithFontOptions(Font)
                        .WithForegroundOpacity(m_dblVsHeroOpacity));

                    textBlock.Inlines.Add(new Run(StatValueStringVsHero)
                        .WithFontOptions(VsHeroFont)
                        .WithForegroundOpacity(m_dblVsHeroOpacity));

                    if (ShowVsHeroOpportunities)
                    {
                        textBlock.Inlines.Add(new Run((ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? "(" : null) + OpportunitiesVsHero + (ConfigDataViewGeneral.Instance.IsOpportunitiesInScopes ? ")" : null))
                            .WithFontOptions(OpportunitiesFontOptions)
                            .WithForegroundOpacity(m_dblVsHeroOpacity));
                    }

                    textBlock.Inlines.Add(new Run(")")
                       .WithFontOptions(Font)
                       .WithForegroundOpacity(m_dblVsHeroOpacity));
                }
            }
            else
            {
                // In substitution mode the vs-hero value gets a leading space and the underlined
                // font. Its count is appended without brackets, whatever IsOpportunitiesInScopes
                // says.
                textBlock.Inlines.Add(new Run(" " + StatValueStringVsHero)
                    .WithFontOptions(VsHeroFont)
                    .WithForegroundOpacity(m_dblVsHeroOpacity));

                if (ShowVsHeroOpportunities)
                {
                    textBlock.Inlines.Add(new Run(OpportunitiesVsHero.ToString())
                        .WithFontOptions(OpportunitiesFontOptions)
                        .WithForegroundOpacity(m_dblVsHeroOpacity));
                }
            }

            return textBlock;
        }

        /// <summary>
        /// LineHeight is fixed to the main font size with BlockLineHeight, so runs in the smaller
        /// or larger count font do not change the line height.
        /// </summary>
        public override FrameworkElement GetRootView()
        {
            var textBlock = new TextBlock();
            UpdateRootView(textBlock);

            textBlock.LineHeight = Font.FontSize;
            textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            return SetProperties(textBlock);
        }

        /// <summary>
        /// The assigned popup opens on hover unless config says to open it on click. Otherwise
        /// default popups are used, unless data was suppressed or an assigned popup hides them.
        /// Nonzero opportunities give the stat popup; zero opportunities with a known filter give
        /// the description popup. Click mode attaches the assigned popup with an editable, pinned
        /// context.
        /// </summary>
        public void AssignPopup(FrameworkElement element)
        {
            if (m_Statistic.IsPopupAssigned && m_Statistic.AssignedPopupId != 0 && !ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
            {
                new PopupTreeController(element, AssignedPopup, ConfigStatsPopupGeneral.HoverDelay(m_Context.IsReadOnly));
            }
            else if (!m_DoNotUpdateInScopeHandsInRange)
            {
                if (m_Statistic.AssignedPopupId == 0 || !ConfigStatsPopupGeneral.I.HideDefaultPopupIfAssigned)
                {
                    if (Opportunities != 0)
                    {
                        new PopupTreeController(element, DefaultPopup, ConfigStatsPopupGeneral.HoverDelay(m_Context.IsReadOnly));
                    }
                    else if (m_Filter != null)
                    {
                        new PopupTreeController(element, StatDescrDefaultPopup, ConfigStatsPopupGeneral.HoverDelay(m_Context.IsReadOnly));
                    }
                }
            }

            if (m_Statistic.IsPopupAssigned && m_Statistic.AssignedPopupId != 0 && ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
            {
                StatPopupFactory.AttachStatPopupOnClick(element, m_Statistic.AssignedPopupId, m_Data,
                    m_Context.Apply(new Action<ViewState>[] { x => x.IsReadOnly = false, x => x.IsPinned = true }));
            }
        }

        /// <summary>
        /// Each popup factory returns null for read-only contexts when HUD popups are disabled.
        /// </summary>
        private Window AssignedPopup()
        {
            if (m_Context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }
            // Works on a Clone of the context, so making it editable and pinned does not change
            // this cell's own context.
            return StatPopupFactory.CreateScopesPopup(m_Statistic.AssignedPopupId, m_Data, m_Context.Clone().Do(x =>
            {
                x.IsReadOnly = false;
                x.IsPinned = true;
            }));
        }

        private Window DefaultPopup()
        {
            if (m_Context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }
            // The stat popup gets a Clone of the view data carrying this filter's own stat data.
            return StatPopupFactory.CreateStatPopup(m_Statistic, m_Data.Clone().WithStatData(m_Data.GameTypeStatData.GetStatData(m_Statistic.EntityId)),
                m_Context.Apply(new Action<ViewState>[] { x => x.IsReadOnly = false }));
        }

        private Window StatDescrDefaultPopup()
        {
            if (m_Context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }
            // Shows the filter description in a window that can be moved with either mouse button
            // and closes on right click.
            return PopupWindow.Create(m_Filter.GetDescriptionView(false))
                .ToMoveWindowByLeftMouse(true).ToMoveByRightMouse(true).ToCloseOnRightClick(true, null);
        }

        /// <summary>
        /// Recomputes the color from all ranges, not just the first two, using the dependency
        /// filter's value. A null color leaves both fonts unchanged.
        /// </summary>
        public void OnColoraDependancyFilterDataChanged()
        {
            var color = ColorRangesHelper.GetColor(m_Statistic.ColorRanges,
                m_Data.GameTypeStatData?.GetStatData(m_Statistic.ColorRangesDependancyId)?.StatValueDouble());

            if (color != null)
            {
                // Both foregrounds are set, and a redraw is requested, when the color differs from
                // either one.
                if (color != Font.Foreground || color != VsHeroFont?.Foreground)
                {
                    Font.Foreground = color;
                    if (VsHeroFont != null)
                    {
                        VsHeroFont.Foreground = color;
                    }

                    RequiresUpdate = true;
                }
            }
        }

        public void OnFilterDataChanged()
        {
            // When m_Data has no StatData of its own, a Clone carrying this filter's stat data is
            // passed instead. Update then rebuilds every display field.
            Update(m_Statistic, m_Data.StatData != null ? m_Data : m_Data.Clone().WithStatData(m_Data.GameTypeStatData?.GetStatData(m_Statistic.EntityId)), m_Context);
            RequiresUpdate = true;
        }

        /// <summary>
        /// Gives text like "45 30h[Name]", or "30h[Name]" when substituted. When the vs-hero value
        /// is hidden, a trailing space remains, as in "45 [Name]", and a missing filter prints
        /// "[null]".
        /// </summary>
        public override string ToString()
        {
            string value = null;
            if (SubstituteByVsHero)
            {
                value = StatValueStringVsHero + "h";
            }
            else
            {
                value = StatValueString + " " + (ShowVsHeroStatValue ? StatValueStringVsHero + "h" : null);
            }

            value += "[" + (m_Filter != null ? m_Filter.Name : "null") + "]";
            return value;
        }
    }
}
