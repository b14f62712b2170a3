/*
 * Builds a preflop hand chart for one player and filter, along with the hover popups and clipboard
 * exports around it. The constructor resolves the chart size and calls Update, which turns the
 * filter's preflop data proxy into PreflopCell objects. It also subscribes OnRangeChanged so that
 * a later filter change can rebuild those cells. GetRootView then draws the cells through
 * PreflopDiagramControl or, when the context is loaded, shows a text list of hand groups gathered
 * into PreflopRangeGroupDatas during the same Update. Hovering a cell or a group name opens a
 * hand-list popup registered in PopupTreeHelper, whose mouse-leave handlers decide which popups to
 * close.
 */
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.Services;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.Properties;
using MaterialBrataRo;
using Placeholders;
using PostflopDiagramRendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.DataView
{
    public class PreflopDiagramViewLogical : GridLogical
    {
        /// <summary>
        /// Static, so one brush cache is shared by every chart instance and passed to each
        /// PreflopDiagramControl.
        /// </summary>
        public static BrushCache PreflopDiagramBrushCache = new BrushCache();
        /// <summary>
        /// Filled by Update only when context.IsLoaded is true, keyed by the configured group each
        /// hand id falls into. GetRestrictedView reads it, and OnRangeChanged clears it before
        /// rebuilding.
        /// </summary>
        public Dictionary<PreflopRangeGroup, PreflopRangeGroupData> PreflopRangeGroupDatas = new Dictionary<PreflopRangeGroup, PreflopRangeGroupData>();
        private readonly PreflopDiagramOptions diagram;
        private readonly StatisticsViewData playerData;
        private readonly ViewState context;
        private readonly bool vsHero;
        private readonly int betSizingId;
        /// <summary>
        /// Null means calls and raises are shown together. When the constructor leaves it null,
        /// Update resolves it once from the filter's last action and keeps that value for later
        /// rebuilds.
        /// </summary>
        private bool? isRaiseDiagram;
        /// <summary>
        /// Only set when the constructor receives a range array. Its Range is forwarded to the data
        /// proxy as the preflop range.
        /// </summary>
        private readonly PreflopRangeHoldem AlternativPreflopRange;
        /// <summary>
        /// Built by Update and read by the drawn control, the exports, the hover popups and the
        /// restricted view. Update only appends to it, so callers clear it before a rebuild.
        /// </summary>
        private List<PreflopCell> diagramCells = new List<PreflopCell>();
        private static readonly Brush HandDiagramRestrictedNoteForeground = "#7f7f7f".ToBrush();
        private PreflopDiagramSize diagramSize;

        public PreflopDiagramViewLogical(PreflopDiagramOptions diagram, StatisticsViewData data, ViewState context, bool vsHero = false, int betSizingId = 0, bool? isRaiseDiagram = null, bool[] preflopRange = null)
        {
            this.diagram = diagram;
            playerData = data;
            this.context = context;
            this.vsHero = vsHero;
            this.betSizingId = betSizingId;
            this.isRaiseDiagram = isRaiseDiagram;
            if (preflopRange != null)
            {
                AlternativPreflopRange = new PreflopRangeHoldem(preflopRange);
            }

            // Diagram size comes first because Update passes it into every PreflopCell and
            // GetRootView uses its edge and corner radius.
            diagramSize = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(diagram.SizeId);
            Update();

            // The subscription is keyed by filter id, player alias key and game-type range. The
            // callback receives this instance and calls OnRangeChanged on it.
            context.FiltersChanged?.Subscribe<PreflopDiagramViewLogical>(diagram.FilterId,
                 data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, v => v.OnRangeChanged());
        }

        private void OnRangeChanged()
        {
            // LastOrDefault on an empty sequence gives the element type's default. Its HandId is
            // then 0, which the zero check below treats as "nothing new". The chart is rebuilt
            // only when that last hand id is not yet held by any of the current cells.
            var comingSoonLastHandId = playerData.GameTypeStatData?.GetStatData(diagram.FilterId)?.PreflopDiagramData?.PreflopCellDatas?.LastOrDefault().HandId;
            if (comingSoonLastHandId.HasValue && comingSoonLastHandId.Value != 0
                && !diagramCells.Any(c => c.CallHands.Contains(comingSoonLastHandId.Value) || c.RaiseHands.Contains(comingSoonLastHandId.Value)))
            {
                // Both collections are cleared before Update runs, because Update adds cells and
                // group hands without removing old ones. Skipping the clear would duplicate every
                // cell.
                RequiresUpdate = true;

                diagramCells.Clear();
                PreflopRangeGroupDatas.Clear();
                Update();
            }
        }

        private void Update()
        {
            // If the game-type stats, the filter's stat data or its preflop data is missing, the
            // proxy is null and no cells are built.
            var diagramHandCountMemoryLight = playerData.GameTypeStatData?.GetStatData(diagram.FilterId)?.GetPreflopDiagramData();

            // Sorting and distinct-hand selection apply only outside custom-filter mode. Exclusion
            // of hands that faced a raise or bet follows the range-research or HUD-popup setting,
            // depending on that mode, and never applies when the context is the hero's.
            var preflopDiagramDataProxy = diagramHandCountMemoryLight?.GetDataProxy(
                vsHero, betSizingId,
                toSort: !context.GetUseCustomFilter(),
                preflopRange: AlternativPreflopRange?.Range,
                exludeIfFacedRaiseOrBet: (context.GetUseCustomFilter()
                                                ? ConfigPreflopDiagram.Instance.
                                                    ExcludeIfFacedRaiseOrBetInRangeResearch
                                                : ConfigPreflopDiagram.Instance.
                                                    ExcludeIfFacedRaiseOrBetInHudPopups) && !context.isHero,
                selectDistinctHands: !context.GetUseCustomFilter(),
                heroId: context.ColumnCount);
            if (preflopDiagramDataProxy != null)
            {
                // The filter is looked up by the diagram's filter id. It falls back to the range
                // report's custom filter only in custom-filter mode with a custom-filter report;
                // otherwise no cells are produced.
                var filter = diagram.FilterId.FindEntity<Filter>() ?? (context.GetUseCustomFilter() && context.RangeReport.IsCustomFilterReport ? context.RangeReport.CustomFilter : null);
                if (filter != null)
                {
                    // When this check passes, each cell keeps separate call and raise lists.
                    // Otherwise the cell layout depends on isRaiseDiagram.
                    bool calcRangeForEveryHand = ConditionToCalcRangeForEveryHand(context, diagram, filter);

                    if (!isRaiseDiagram.HasValue)
                        isRaiseDiagram = filter.IsLastPlayersActionRaise();

                    if (calcRangeForEveryHand)
                    {
                        var callingAverage = CallingAverage(preflopDiagramDataProxy.CallHands);
                        var raiseAverage = CallingAverage(preflopDiagramDataProxy.RaiseHands);

                        // Every hand id found in either the call or the raise dictionary gets
                        // exactly one cell.
                        foreach (var preflopHandId in preflopDiagramDataProxy.CallHands.Select(p => p.Key)
                            .Union(preflopDiagramDataProxy.RaiseHands.Select(p => p.Key)).Distinct())
                        {
                            var callingHandsMore = preflopDiagramDataProxy.GetHands(true, preflopHandId);
                            var raiseHandsCount = preflopDiagramDataProxy.GetHands(false, preflopHandId);

                            // In this branch the cell takes the GetHands(true) list, then the
                            // GetHands(false) list, then both averages in the same order.
                            diagramCells.Add(new PreflopCell(preflopHandId, callingHandsMore, raiseHandsCount, callingAverage, raiseAverage, isRaiseDiagram, playerData.Player, true, diagramSize, null));

                            if (context.IsLoaded)
                            {
                                // A set flag selects a single list: GetHands(true) when it is true
                                // and GetHands(false) when it is false. Only an unset flag merges
                                // both lists into the group data.
                                var allHandsDictionaryUnion = isRaiseDiagram.HasValue
                                    ? isRaiseDiagram.Value ? callingHandsMore : raiseHandsCount
                                    : callingHandsMore.Union(raiseHandsCount).ToList();
                                // Empty lists are skipped, so a group entry is created only when
                                // at least one hand id is added.
                                if (allHandsDictionaryUnion.Count > 0)
                                    GetPreflopRangeGroupData(preflopHandId).AddPreflopHand(preflopHandId,
                                        allHandsDictionaryUnion);
                            }
                        }
                    }
                    else if (!isRaiseDiagram.HasValue)
                    {
                        var callingAverage = CallingAverage(preflopDiagramDataProxy.CallHands);
                        var raiseAverage = CallingAverage(preflopDiagramDataProxy.RaiseHands);

                        // Each average is weighted by its number of cells. For example, a call
                        // average of 0.5 over 10 cells and a raise average of 1.0 over 30 cells
                        // give (5 + 30) / 40 = 0.875. A hand id present in both dictionaries is
                        // counted once in each count.
                        var allAverage = (callingAverage * preflopDiagramDataProxy.CallHands.Count +
                                          raiseAverage * preflopDiagramDataProxy.RaiseHands.Count) /
                                         (preflopDiagramDataProxy.CallHands.Count +
                                          preflopDiagramDataProxy.RaiseHands.Count);
                        foreach (var preflopHandId in preflopDiagramDataProxy.CallHands.Select(p => p.Key)
                            .Union(preflopDiagramDataProxy.RaiseHands.Select(p => p.Key)).Distinct())
                        {
                            var callingHandsId = preflopDiagramDataProxy.GetHands(true, preflopHandId);
                            var raiseHandsId = preflopDiagramDataProxy.GetHands(false, preflopHandId);

                            var allHandsId = callingHandsId.Union(raiseHandsId).ToList();

                            // The merged list goes first, with an empty second list, a zero first
                            // average and the combined average second.
                            diagramCells.Add(new PreflopCell(preflopHandId, allHandsId, new List<int>(), 0, allAverage,
                                isRaiseDiagram, playerData.Player, true, diagramSize, null));

                            if (context.IsLoaded && allHandsId.Count > 0)
                                GetPreflopRangeGroupData(preflopHandId).AddPreflopHand(preflopHandId, allHandsId);
                        }
                    }
                    else if (isRaiseDiagram.Value)
                    {
                        var raiseAverage = CallingAverage(preflopDiagramDataProxy.RaiseHands);
                        foreach (var pair in preflopDiagramDataProxy.RaiseHands)
                        {
                            // Unlike the two merged branches, these single-action branches pass
                            // false as the eighth constructor argument.
                            diagramCells.Add(new PreflopCell(pair.Key, pair.Value, new List<int>(), 0,
                                raiseAverage, isRaiseDiagram, playerData.Player, false, diagramSize, null));

                            if (context.IsLoaded && pair.Value.Count > 0)
                                GetPreflopRangeGroupData(pair.Key).AddPreflopHand(pair.Key, pair.Value);
                        }
                    }
                    else
                    {
                        var callingAverage = CallingAverage(preflopDiagramDataProxy.CallHands);
                        foreach (var pair in preflopDiagramDataProxy.CallHands)
                        {
                            diagramCells.Add(new PreflopCell(pair.Key, new List<int>(), pair.Value, callingAverage, 0,
                                false, playerData.Player, false, diagramSize, null));

                            if (context.IsLoaded && pair.Value.Count > 0)
                                GetPreflopRangeGroupData(pair.Key).AddPreflopHand(pair.Key, pair.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Averages, across cells, each cell's hand count divided by its weight from
        /// PreflopDiagramHelper. For example, a cell with 12 hands and weight 12 and a cell with 3
        /// hands and weight 4 give (1 + 0.75) / 2 = 0.875. An empty dictionary gives 0 / 0, which
        /// is NaN for doubles.
        /// </summary>
        private double CallingAverage(Dictionary<byte, List<int>> dictionary)
        {
            return dictionary.Sum(c => c.Value.Count / (double)PreflopDiagramHelper.GetCellWeight(c.Key)) / dictionary.Count;
        }

        /// <summary>
        /// Returns false as soon as any configured display switch rules out per-hand ranges for the
        /// current context, or the filter does not ask for a second diagram. Otherwise it returns
        /// true.
        /// </summary>
        private bool ConditionToCalcRangeForEveryHand(ViewState context, PreflopDiagramOptions diagram, Filter f)
        {
            // Read-only contexts need the HUD setting.
            if (!ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInHUD && context.IsReadOnly)
                return false;

            // Popups, detected by show-all-stats or pinned, need the popup setting.
            if (!ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInPopups)
                if (context.ShowAllStats || context.IsPinned)
                    return false;

            // Stat-info views, detected by a shown HUD or a locked filter, need the stat-info
            // setting.
            if (!ConfigPreflopDiagram.Instance.DisplayAlternativeRangeInStatInfo)
                if (context.ShowHud || context.GetFilterLocked())
                    return false;

            // The separate-range setting also turns per-hand ranges off for stat-info views.
            if (ConfigPreflopDiagram.Instance.SeparateAlternativeRangeInStatInfo)
                if (context.ShowHud || context.GetFilterLocked())
                    return false;

            // A null filter skips this check. A filter without BuildSecondDiagram always disables
            // per-hand ranges.
            if (f != null)
                if (!f.BuildSecondDiagram)
                    return false;

            return true;
        }

        /// <summary>
        /// The passed view is ignored, so every update builds a fresh view.
        /// </summary>
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            // Loaded contexts show the text summary of hand groups instead of the drawn chart.
            if (context.IsLoaded)
                return GetRestrictedView();

            var rootElement = new SimpleGrid
            {
                Width = diagramSize.Edge,
                Height = diagramSize.Edge,
                Background = PreflopDiagramBrushProvider.GetBackgroundBrush(diagram.SizeId)
            };

            // Each cell is one thirteenth of the edge, so the cells fill the square in a 13-by-13
            // grid. Hovering a drawn cell opens its hand list, and leaving the control runs the
            // shared popup-tree leave handler.
            var diagramActionViewLight =
                new PreflopDiagramControl(diagramCells, diagramSize.Edge / 13d, PreflopDiagramBrushCache, diagramSize);
            DrawnElementMouseEvents.SetEnabled(diagramActionViewLight, true);
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(diagramActionViewLight, DiagramActionViewLightOnOnMouseHover);
            diagramActionViewLight.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
            rootElement.Children.Add(diagramActionViewLight);

            // The context menu's commands read diagramCells through this instance, while their
            // enabled state is checked on the control's cells.
            rootElement.ContextMenu = BuildContextMenu(diagramActionViewLight);

            // The foreground overlay is drawn above the cells but is not hit-testable, so hovers
            // and clicks still reach the control beneath it.
            var grid = new Rectangle
            {
                Fill = PreflopDiagramBrushProvider.GetForegroundBrush(diagramSize.Id),
                IsHitTestVisible = false
            };

            if (diagramSize.ShowCardMarkers)
                grid.Margin = new Thickness(-10, -10, 0, 0);
            rootElement.Children.Add(grid);

            // A non-zero corner radius wraps the grid in a clipping border inside an extra
            // SimpleGrid. AddChild, RemoveChild and GetChildrenViews must walk this same nesting.
            if (!diagramSize.CornerRadius.IsAlmostZero())
            {
                var clippingBorder = new ClippingBorder();
                clippingBorder.CornerRadius = new CornerRadius(diagramSize.CornerRadius);
                clippingBorder.Child = rootElement;

                return new SimpleGrid()
                {
                    Children =
                    {
                        clippingBorder
                    }
                };
            }

            RootView = rootElement;

            return rootElement;
        }
        public FrameworkElement GetRestrictedView()
        {
            var textBlock = CreateRestrictedTextBlock();

            // Groups are ordered by their position in the configured group list, not by the order
            // hands were added.
            var grups = PreflopRangeGroupDatas.Values.ToList()
                .SortBy(c => (IComparable)ConfigPreflopDiagram.PreflopRangeGroups.IndexOf(c.Group));
            // With no groups the text block stays empty, and only the wrap panel is returned.
            if (grups.Count > 0)
            {
                textBlock.Inlines.Add(new Run("Total ") { Foreground = HandDiagramRestrictedNoteForeground });
                // The total run carries no Tag, so hovering it shows hands from all cells rather
                // than from one group.
                var count = new Run($"{grups.Sum(c => c.HandsCount)}");

                textBlock.Inlines.Add(count);

                textBlock.Inlines.Add(new Run(" hands are known:") { Foreground = HandDiagramRestrictedNoteForeground });

                MouseHovering.SetEnable(count, true);
                MouseHovering.AddMouseHoverHandler(count, OnMouseHoverCellRestricted);
                MouseHovering.SetDelayMs(count, ConfigStatsPopupGeneral.HoverDelay(context.IsReadOnly));
                // Each run is made bold by the hover handler and set back to normal here, before
                // the shared popup-tree leave logic runs.
                count.MouseLeave += (s, _) =>
                {
                    count.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(s, _);
                };
                textBlock.Inlines.Add(new LineBreak());
                for (int i = 0; i < grups.Count; i++)
                {
                    var lastGroup = grups[i];

                    // The Tag carries the group data that OnMouseHoverCellRestricted reads to pick
                    // the hands and the range text.
                    var run = new Run(lastGroup.Group.Name) { Tag = lastGroup };
                    MouseHovering.SetEnable(run, true);
                    MouseHovering.AddMouseHoverHandler(run, OnMouseHoverCellRestricted);
                    MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(context.IsReadOnly));
                    run.MouseLeave += (s, _) =>
                    {
                        run.FontWeight = FontWeights.Normal;
                        PopupTreeHelper.OnMousLeaveRootElement(s, _);
                    };
                    textBlock.Inlines.Add(run);
                    if (i != grups.Count - 1)
                        textBlock.Inlines.Add(new LineBreak());
                }

                // Leaving the whole text block resets every run, in case a run missed its own
                // leave event.
                textBlock.MouseLeave += (s, _) =>
                {
                    textBlock.Inlines.OfType<Run>().ForEach(c => c.FontWeight = FontWeights.Normal);
                };
            }

            return textBlock.PackedIntoWrapPanel();
        }

        /// <summary>
        /// Creates the entry for a hand's group on first use, so each group appears once in the
        /// dictionary.
        /// </summary>
        private PreflopRangeGroupData GetPreflopRangeGroupData(byte preflopHand)
        {
            var g = GetRangeGroup(preflopHand);
            if (!PreflopRangeGroupDatas.TryGetValue(g, out var d))
            {
                PreflopRangeGroupDatas.Add(g, d = new PreflopRangeGroupData(g));
            }
            return d;
        }
        private PreflopRangeGroup GetRangeGroup(byte preflopHand)
        {
            // The first configured group that contains the hand is used. A hand matching no group
            // throws, which aborts Update for that hand.
            var g = ConfigPreflopDiagram.PreflopRangeGroups.FirstOrDefault(c => c.HitsHand(preflopHand));

            if (g == null)
                throw new InvalidOperationException($"Can't find preflop group for preflopHandNumber={preflopHand}");

            return g;
        }

        private ContextMenu BuildContextMenu(PreflopDiagramControl diagramActionViewLight)
        {
            // Each command is enabled only while at least one drawn cell has hands. The two
            // one-color items differ only in export format.
            var contextMenu = new ContextMenu
            {
                Items =
                {
                    new MenuItem
                    {
                        Header = MainWindow.CopyOneColorOneWeight,
                        Command = new RelayCommand(() => CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop), () => diagramActionViewLight.Cells.Any(c => c.HasHands))
                    },
                    new MenuItem
                    {
                        Header = MainWindow.CopyOneColorOneWeightCrev,
                        Command = new RelayCommand(() => CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.CardrunnersEV), () => diagramActionViewLight.Cells.Any(c => c.HasHands))
                    }, new MenuItem
                    {
                        Header = MainWindow.CopyOneCellOneWeight,
                        Command = new RelayCommand(() => CopyOneCellOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop), () => diagramActionViewLight.Cells.Any(c => c.HasHands))
                    }, new MenuItem
                    {
                        Header = MainWindow.CopyJustNumbers,
                        Command = new RelayCommand(CopyNumbersExecute, () => diagramActionViewLight.Cells.Any(c => c.HasHands))
                    }
                }
            };
            return contextMenu;
        }

        public void CopyNumbersExecute()
        {
            ClipboardHelper.Copy(PreflopDiagramExportHelper.ExportNumbers(diagramCells).ToString());
        }

        /// <summary>
        /// A null export result copies nothing. Exceptions are logged and shown to the user in an
        /// OK dialog.
        /// </summary>
        public void CopyOneCellOneWeightExecute(ExportPreflopRangeFormats format)
        {
            try
            {
                var sb = PreflopDiagramExportHelper.ExportOneCellOneWeight(diagramCells, format);

                if (sb != null) ClipboardHelper.Copy(sb.ToString());
            }
            catch (Exception exception)
            {
                LogSessions.Main.LogException($"in {nameof(PreflopDiagramViewLogical)}.{nameof(CopyOneCellOneWeightExecute)}", exception);
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Error: " + exception.Message);
            }
        }

        public void CopyOneColorOneWeightExecute(ExportPreflopRangeFormats format)
        {
            try
            {
                // True is passed when the chart is raise-only or mixed, and false only for a
                // call-only chart.
                var sb = PreflopDiagramExportHelper.ExportOneColorOneWeight(diagramCells, !isRaiseDiagram.HasValue || isRaiseDiagram.Value, format);

                if (sb != null) ClipboardHelper.Copy(sb.ToString());
            }
            catch (Exception exception)
            {
                LogSessions.Main.LogException($"in {nameof(PreflopDiagramViewLogical)}.{nameof(CopyOneColorOneWeightExecute)}", exception);
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Error: " + exception.Message);
            }
        }

        /// <summary>
        /// Children go into the grid that holds the chart. With a corner radius, that grid sits
        /// inside the border at index 0 of the outer grid.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            if (diagramSize.CornerRadius.IsAlmostZero())
                ((SimpleGrid)rootView).Children.Add(child);
            else
                ((SimpleGrid)((Border)((SimpleGrid)rootView).Children[0]).Child).Children.Add(child);
        }

        /// <summary>
        /// Yields only the first child of the inner grid, which GetRootView fills with the diagram
        /// control.
        /// </summary>
        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            FrameworkElement grid;
            if (diagramSize.CornerRadius.IsAlmostZero())
                grid = (FrameworkElement)((SimpleGrid)rootView).Children[0];
            else
                grid = (FrameworkElement)((SimpleGrid)((Border)((SimpleGrid)rootView).Children[0]).Child).Children[0];
            yield return grid;
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            if (diagramSize.CornerRadius.IsAlmostZero())
                ((SimpleGrid)rootView).Children.Remove(child);
            else
                ((SimpleGrid)((Border)((SimpleGrid)rootView).Children[0]).Child).Children.Remove(child);
        }

        /// <summary>
        /// Used for the restricted-view popups. The mouse's current target decides what closes:
        /// nothing under the mouse closes the whole tree, the run that opened the popup keeps it
        /// open, a spot in another window closes only that window's child popups, and a spot
        /// outside any window closes the tree.
        /// </summary>
        public static void OnPopupWindowMouseLeaveRestricted(object sender, MouseEventArgs e)
        {
            var popupWindow = (PopupWindow)sender;
            var rootGuid = PopupTreeHelper.GetGuid(popupWindow);

            var element = System.Windows.Input.Mouse.DirectlyOver as DependencyObject;

            if (element != null)
            {
                if (!Equals(element, PopupTreeHelper.GetParentElement(popupWindow)))
                {
                    var parentWindow = element.FindParentWindow();
                    if (parentWindow == null)
                    {
                        PopupTreeHelper.ClosePopupsTree(rootGuid);
                    }
                    else
                    {
                        PopupTreeHelper.CloseAllChildPopups(parentWindow);
                    }
                }
            }
            else
            {
                PopupTreeHelper.ClosePopupsTree(rootGuid);
            }
        }

        private void DiagramActionViewLightOnOnMouseHover(object sender, DrawnElementEventArgs e)
        {
            UIElement actionViewLight = (UIElement)sender;

            // In read-only contexts, the HUD popup setting can suppress cell popups entirely.
            if (context.IsReadOnly && ConfigHudGeneral.I.DisablePopups) return;

            var cell = (PreflopDiagramCellDrawnElement)e.DrawnElement;

            // Existing child popups are closed first so that only the hovered cell's popup
            // remains.
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(actionViewLight);

            // The nickname comes from the current room when the context is dirty, otherwise from
            // the alias key's single player. A focused-player provider is added only for aliases,
            // and the cell's raise flag maps to Raise, Call or no action.
            var popupWindow = MakePopupWindow(PopupWindow.CreateHandsListPopup(
                HandListView.Create(HandIdViewProps.FromHandIds(cell.HandsIds, b =>
                    b.Player(context.IsDirty ? context.CurrentRoom.Nickname : playerData.PlayerAliasKey.SinglePlayer.Nickname)
                        .Player(playerData.PlayerAliasKey.IsAlias
                            ? new PlayerAliasKeyFocusedPlayerProvider(playerData.PlayerAliasKey)
                            : null).NoteGroups(context.GetNoteGroups())
                        .DetectPlayerBasedOnFilter(context.GetUseCustomFilter())
                        .DetectPlayerIfHeHitedFilterOpps(context.GetUseCustomFilter())
                        .DetectedByFilterPlayerHitedAction(cell.IsRaiseCell == null
                            ? (ActionTypes?)null
                            : (cell.IsRaiseCell.Value
                                ? ActionTypes.Raise
                                : ActionTypes.Call))
                        .DetectedByFilterPlayerPocketHandCellNmb(cell.CellNmb)
                        .Filter(this.diagram.FilterId)
                        .CustomFilter(context.GetCustomFilter()))).RestrictHeight()));

            // These links let the leave handler find the control and the exact drawn cell that
            // opened the popup. The control's parent window is also linked so it can close the
            // popup later.
            PopupTreeHelper.SetGuid(actionViewLight, popupWindow);
            PopupTreeHelper.SetParentElement(popupWindow, actionViewLight);
            PopupTreeHelper.SetChildPopupWindow(actionViewLight, popupWindow);
            PopupTreeHelper.SetParentDrawnElement(popupWindow, e.DrawnElement);

            var element = actionViewLight.FindParentWindow();
            if (element != null) PopupTreeHelper.SetChildPopupWindow(element, popupWindow);

            popupWindow.Show();
            // The delayed leave handler passes null event args, so OnPopupWidnowMouseLeave reads
            // the mouse position itself.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (s, _) => OnPopupWidnowMouseLeave(s, null));
        }
        public void OnMouseHoverCellRestricted(object sender, RoutedEventArgs _)
        {
            var run = (Run)sender;
            run.FontWeight = FontWeights.Bold;

            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);

            IEnumerable<int> hands;
            // A tagged run shows its group's hands. The untagged total run gathers raise hands,
            // call hands, or both from every cell, according to isRaiseDiagram.
            var nullable = run.Tag as PreflopRangeGroupData;
            if (nullable != null)
            {
                hands = nullable.HandIds;
            }
            else
            {
                hands = isRaiseDiagram.HasValue
                    ? isRaiseDiagram.Value ? diagramCells.SelectMany(c => c.RaiseHands) : diagramCells.SelectMany(c => c.CallHands)
                    : diagramCells.Select(c => c.RaiseHands).NotNull().Union(diagramCells.Select(c => c.CallHands).NotNull()).SelectMany(c => c);
            }

            // The popup lists at most 30 hands.
            hands = hands.Take(30);

            // The top row shows the group's intersection range as text. That text is null for the
            // total run, and the hand list fills the second row.
            var onMouseHoverSetPopupOptions = MakePopupWindow(new PopupWindow(5, 5)
            {
                Content = new Grid().AddRow(GridUnitType.Auto, 1).AddRow(GridUnitType.Star, 1)
                    .Add(new TextBlock()
                    {
                        FontSize = 14,
                        Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                        TextWrapping = TextWrapping.Wrap,
                        VerticalAlignment = VerticalAlignment.Center,
                        Text = nullable?.IntersectionRange?.ToRangeString(),
                    }, 0, 0, 0, 1, 1)
                    .Add(HandListView.Create(HandIdViewProps.FromHandIds(hands, b =>
                        b.Player(playerData.Player.Nickname)
                            .Player((PlayerAliasKey?)playerData.PlayerAliasKey)
                            .DetectPlayerBasedOnFilter(context.GetUseCustomFilter())
                            .DetectPlayerIfHeHitedFilterOpps(context.GetUseCustomFilter())
                            .Filter(this.diagram.FilterId)
                            .CustomFilter(context.GetCustomFilter()))).RestrictHeight(), 0, 1, 0, 1, 1).WithMargin(0, 8, 0, 0),
                EnableRootScrollViewer = false
            });
            onMouseHoverSetPopupOptions.Title = (run.Tag as PreflopRangeGroupData)?.Group.Name ?? "all hands";

            PopupTreeHelper.SetGuid(run, onMouseHoverSetPopupOptions);
            PopupTreeHelper.SetParentElement(onMouseHoverSetPopupOptions, run);
            PopupTreeHelper.SetChildPopupWindow(run, onMouseHoverSetPopupOptions);

            var parentWindow = run.FindParentWindow();
            if (parentWindow != null) PopupTreeHelper.SetChildPopupWindow(parentWindow, onMouseHoverSetPopupOptions);

            onMouseHoverSetPopupOptions.Show();
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(onMouseHoverSetPopupOptions, (s, __) => OnPopupWindowMouseLeaveRestricted(s, null));
        }
        /// <summary>
        /// Keeps the popup open while the mouse is back on the same drawn cell that opened it. Any
        /// other cell of the same control closes that control's child popups. Elsewhere, the same
        /// window-based rule as the restricted handler applies. Errors are logged and swallowed.
        /// </summary>
        public static void OnPopupWidnowMouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                var popupWindow = (PopupWindow)sender;
                var guid = PopupTreeHelper.GetGuid(popupWindow);

                var element = HitTestHelper.GetElementUnderMouse();

                if (element == null)
                {
                    PopupTreeHelper.ClosePopupsTree(guid);
                }
                else if (Equals(element, PopupTreeHelper.GetParentElement(popupWindow)))
                {
                    // Null event args, which the delayed handler always passes, fall back to the
                    // mouse position relative to the element.
                    var position = e != null ? e.GetPosition(element) : Mouse.GetPosition(element);
                    var itt = (element as IDrawnElementsHitTester)?.GetHitedDrawnElement(position);
                    if (itt != null && itt == PopupTreeHelper.GetParentDrawnElement(popupWindow))
                        return;

                    PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);
                }
                else
                {
                    var parentWindow = element.FindParentWindow();
                    if (parentWindow == null)
                    {
                        PopupTreeHelper.ClosePopupsTree(guid);
                    }
                    else
                    {
                        PopupTreeHelper.CloseAllChildPopups(parentWindow);
                    }
                }
            }
            catch (Exception exception)
            {
                LogSessions.Main.LogException($"in {nameof(OnPopupWidnowMouseLeave)}", exception);
            }
        }

        /// <summary>
        /// Adds several behaviors to the popup and returns the same instance: the height is reduced
        /// to fit the working area, the window is dragged by the left mouse, it is pinned on right
        /// click or when moved, and it closes on left click.
        /// </summary>
        private PopupWindow MakePopupWindow(PopupWindow popupwindow)
        {
            WindowPositionHelper.ReduceHeightToFitWorkingArea(popupwindow)
                .ToMoveWindowByLeftMouse()
                .ToPinOnRightClick()
                .ToPinOnMoved()
                .ToCloseOnLeftClick();
            return popupwindow;
        }
        /// <summary>
        /// Gives restricted-view text one shared style. GetRestrictedView passes no text and fills
        /// Inlines instead.
        /// </summary>
        private TextBlock CreateRestrictedTextBlock(string text = null)
        {
            return new TextBlock()
            {
                FontSize = 14,
                Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center,
                Text = text
            };
        }
    }
}
