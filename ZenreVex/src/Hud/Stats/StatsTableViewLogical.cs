/*
 * Builds and keeps current the logical view tree of one stats table, shown either read-only in the
 * HUD or editable in a popup grid. The constructor filters the table's cells, decides which to
 * show, and wraps each shown cell's view in a bordered element that it records in CellViews; cells
 * left out in read-only mode are parked in HiddenCells. Hot key presses and releases, dynamic
 * display updates and Deactivate later move cells between these two collections. Removal takes the
 * child out of Children and moves its key to HiddenCells. Adding runs ProcessCellsToShow over the
 * union of shown and candidate cells, then ProcessSingleCell for each survivor. GetRootView and
 * the child overrides map the tree onto a WPF Grid, a StackingGrid, or a grid inside a
 * ClippingBorder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.LogicalTree;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using ZenreVex.Model.Interfaces;
using MaterialBrataRo;
using Placeholders;

namespace Hud.Stats
{
    public class StatsTableViewLogical : GridLogical
    {
        /// <summary>
        /// Per-player view data handed to every cell view this class builds, and read again
        /// whenever display options are re-evaluated.
        /// </summary>
        private readonly StatisticsViewData _statsViewData;
        /// <summary>
        /// View options kept for later cell creation, margins, root view choice and dynamic
        /// updates, not only for the constructor.
        /// </summary>
        private readonly ViewState _frameworkElementOptions;

        private StatsTable _statsTable;

        /// <summary>
        /// Minimum column width applied in GetRootView only when the table is not read-only;
        /// read-only grids use 0.
        /// </summary>
        public const double PopupColumnMinWidth = 15;
        /// <summary>
        /// Minimum row height, applied in GetRootView under the same editable-only rule as the
        /// column width.
        /// </summary>
        public const double PopupRowMinHeight = 10;

        /// <summary>
        /// Once set by Deactivate, both hot key handlers return at once, so shown cells stay as
        /// they are.
        /// </summary>
        public bool IsFrozen = false;
        /// <summary>
        /// Backing flag for IsUpdating; Deactivate sets it when it removes views and ResetAndApply
        /// clears it.
        /// </summary>
        private bool _anyViewsRemovedOnDynamicDisplayData;

        public StatsTable Table
        {
            get { return _statsTable; }
            set { _statsTable = value; }
        }

        /// <summary>
        /// True after Deactivate has removed at least one view, until ResetAndApply is called.
        /// </summary>
        public bool IsUpdating
        {
            get { return _anyViewsRemovedOnDynamicDisplayData; }
            private set { _anyViewsRemovedOnDynamicDisplayData = value; }
        }

        /// <summary>
        /// Maps each currently shown cell to the BorderLogical that wraps its view; a cell is in at
        /// most one of CellViews and HiddenCells after each add or remove step.
        /// </summary>
        public Dictionary<StatsTableCell, FrameworkElementLogical> CellViews = new Dictionary<StatsTableCell, FrameworkElementLogical>();
        /// <summary>
        /// Cells not shown right now that hot keys or ApplyDynamicData may bring back; the
        /// dictionary above holds the shown ones.
        /// </summary>
        public List<StatsTableCell> HiddenCells = new List<StatsTableCell>();

        public StatsTableViewLogical(StatsTable actualStatsTable, 
                                     StatisticsViewData statsViewData, 
                                     ViewState frameworkElementOptions,
                                     FrameworkElementLogical parent)
        {
            _statsViewData = statsViewData;
            _frameworkElementOptions = frameworkElementOptions;

            Table = actualStatsTable;

            // The grid is sized from the table up front, so cells are placed by column and row
            // even when some are never shown.
            AddColumns(actualStatsTable.ColumnCount, 0);
            AddRows(actualStatsTable.RowCount, 0);

            var visibleCells = new List<StatsTableCell>();
            var displayOptionsToSubscribeHotKeyOperations = new List<DisplayOptions>();

            // Default cells are skipped entirely: they are neither built nor kept in HiddenCells,
            // so no later update can show them.
            foreach (var cell in actualStatsTable.Cells.Where(c => !c.IsDefault()))
            {
                // Taken together, the two checks only let a cell through when its ShowOnlyOnHero
                // flag equals ShowStats; for example, with ShowStats false, a hero-only cell is
                // dropped.
                if (frameworkElementOptions.ShowStats && !cell.ShowOnlyOnHero)
                    continue;
                if (cell.ShowOnlyOnHero && !frameworkElementOptions.ShowStats)
                    continue;
                if (frameworkElementOptions.IsLoadedSecondary && !cell.ShouldBeShownIfStatisticsProhibited)
                    continue;

                // In editable mode ShouldCellBeShown always returns true and each passing cell is
                // built at once. In read-only mode shown cells are only collected here, because
                // ProcessCellsToShow needs the whole set to know which rows and columns are
                // occupied.
                if (ShouldCellBeShown(cell, statsViewData, frameworkElementOptions))
                {
                    if (frameworkElementOptions.IsReadOnly)
                        visibleCells.Add(cell);
                    else
                        ProcessSingleCell(cell);
                }
                else if (frameworkElementOptions.IsReadOnly)
                {
                    HiddenCells.Add(cell);
                }

                // Collects options with a hot key whether or not the cell is shown now, since a
                // hot key can toggle hidden cells into view.
                if (frameworkElementOptions.IsReadOnly && cell.DisplayOptions?.HotKeyCombo != null)
                    displayOptionsToSubscribeHotKeyOperations.Add(cell.DisplayOptions);
            }

            if (frameworkElementOptions.IsReadOnly)
            {
                if (displayOptionsToSubscribeHotKeyOperations.Count > 0)
                {
                    var subscribedToPressHotKeys = new List<HotKeyCombo>();
                    var subscribedToReleaseHotKeys = new List<HotKeyCombo>();

                    foreach (var displayOptions in displayOptionsToSubscribeHotKeyOperations)
                    {
                        // Subscribes once per distinct combo, compared with ContainsSameKey, so
                        // several cells sharing a combo do not make the handler run several times
                        // per press.
                        if (!subscribedToPressHotKeys.ContainsSameKey(displayOptions.HotKeyCombo))
                        {
                            subscribedToPressHotKeys.Add(displayOptions.HotKeyCombo);
                            frameworkElementOptions.HotKeyCombo.SubscribeHotKeyComboPressed(displayOptions.HotKeyCombo, OnHotKeyComboPressed);
                        }

                        // Release handlers are only subscribed for combos used by at least one
                        // cell that rolls back on release.
                        if (displayOptions.RollbackOnHotKeyReleased)
                        {
                            if (!subscribedToReleaseHotKeys.ContainsSameKey(displayOptions.HotKeyCombo))
                            {
                                subscribedToReleaseHotKeys.Add(displayOptions.HotKeyCombo);
                                frameworkElementOptions.HotKeyCombo.SubscribeHotKeyComboReleased(displayOptions.HotKeyCombo, OnHotKeyComboReleased);
                            }
                        }
                    }
                }

                // Dynamic display updates for the selected room are routed to ApplyDynamicData;
                // with no selected room the table never reacts to them.
                if (frameworkElementOptions.SelectedRoom != null)
                    frameworkElementOptions.DisplayChanged?.Subscribe(frameworkElementOptions.SelectedRoom.Value, ApplyDynamicData);

                // Cells that pass the display options can still be dropped here when they have
                // default content and their row or column is otherwise empty; those go to
                // HiddenCells.
                ProcessCellsToShow(visibleCells, actualStatsTable, cell => ProcessSingleCell(cell), cell => HiddenCells.Add(cell));
            }
        }

        /// <summary>
        /// Toggles every cell bound to the pressed combo: shown ones are hidden and hidden ones are
        /// shown.
        /// </summary>
        private void OnHotKeyComboPressed(HotKeyCombo hotKeyCombo)
        {
            if (IsRemovedFromVisualTree || IsFrozen)
                return;

            // The hidden list is taken before removing, so cells hidden by this same press are not
            // put straight back.
            var hiddenCellsToShow = HiddenCells.Where(c => c.IsShownBySameHotKey(hotKeyCombo)).ToList();

            RemoveCellsUsingAction(c => c.IsShownBySameHotKey(hotKeyCombo));
            AddCells(hiddenCellsToShow);
        }

        /// <summary>
        /// Undoes a press for rollback cells. Cells that the press hid, marked HideOnHotKeyPressed,
        /// are shown again, and cells that the press showed are hidden again.
        /// </summary>
        private void OnHotKeyComboReleased(HotKeyCombo hotKeyCombo)
        {
            if (IsRemovedFromVisualTree || IsFrozen)
                return;

            var hiddenCellsToShow = HiddenCells.Where(c => c.IsShownBySameHotKey(hotKeyCombo) &&
                                                           c.DisplayOptions != null &&
                                                           c.DisplayOptions.RollbackOnHotKeyReleased &&
                                                           c.DisplayOptions.HideOnHotKeyPressed).ToList();

            RemoveCellsUsingAction(c => c.IsShownBySameHotKey(hotKeyCombo) &&
                                        c.DisplayOptions != null &&
                                        !c.DisplayOptions.HideOnHotKeyPressed &&
                                        c.DisplayOptions.RollbackOnHotKeyReleased);
            AddCells(hiddenCellsToShow);
        }

        /// <summary>
        /// The predicate is applied to the shown cells' keys; the resulting sequence is lazy and
        /// reads CellViews while RemoveCells runs.
        /// </summary>
        private void RemoveCellsUsingAction(Predicate<StatsTableCell> action)
        {
            RemoveCells(CellViews.Where(c => action(c.Key)).Select(c => (c.Key, c.Value)));
        }

        private void RemoveCells(IEnumerable<ValueTuple<StatsTableCell, FrameworkElementLogical>> cells)
        {
            // Keys are gathered first and taken out of CellViews only after the loop, because the
            // incoming sequence may still be enumerating CellViews.
            var cellsToMoveToHidden = new List<StatsTableCell>();

            foreach (var (key, value) in cells)
            {
                Children.Remove(value);
                cellsToMoveToHidden.Add(key);
            }

            // Marks the tree for refresh only when something was actually removed.
            if (cellsToMoveToHidden.Count > 0)
                RequiresUpdate = true;

            foreach (var cell in cellsToMoveToHidden)
            {
                CellViews.Remove(cell);
                HiddenCells.Add(cell);
            }
        }

        /// <summary>
        /// The list passed in holds hidden cells to show; entries that ProcessCellsToShow rejects
        /// are removed from it, and the rest are built.
        /// </summary>
        private void AddCells(List<StatsTableCell> cellsToRemove)
        {
            void RemoveAction(StatsTableCell cell) => cellsToRemove.Remove(cell);

            if (cellsToRemove.Count <= 0)
                return;

            // Row and column occupancy in table mode depends on every visible cell, so the shown
            // ones are included. Rejection callbacks for already shown cells only try to remove
            // them from the list, which leaves it unchanged.
            var cellsToShow = CellViews.Keys.Union(cellsToRemove).ToList();

            // No show action is given: building happens below, so already shown cells are not
            // built a second time.
            ProcessCellsToShow(cellsToShow, Table, null, RemoveAction);

            if (cellsToRemove.Count <= 0)
                return;

            RequiresUpdate = true;

            foreach (var cell in cellsToRemove)
            {
                ProcessSingleCell(cell);
                HiddenCells.Remove(cell);
            }
        }

        /// <summary>
        /// In read-only mode, decides from the current hand and the cell's display options whether
        /// the cell starts out shown; editable tables and cells without options always show. In the
        /// IsLoaded case, a cell with restricted options is never shown. Only the hand-start check
        /// for dynamic data, or the previous-hand check for non-dynamic data, can allow it. Any
        /// combination that matches no branch ends in false.
        /// </summary>
        private bool ShouldCellBeShown(StatsTableCell cell, StatisticsViewData statsViewData, ViewState frameworkElementOptions)
        {
            if (!frameworkElementOptions.IsReadOnly)
                return true;

            if (cell.DisplayOptions == null)
                return true;

            if (frameworkElementOptions.IsLoaded)
            {
                if (cell.DisplayOptions.HasPokerStarsRestrictedOptions())
                    return false;

                if ((statsViewData.CurrentHand.IsHandHistoryInitAvailable || statsViewData.CurrentHand.HasNoActions) && statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic)
                    return DisplayOptionsHelper.HitsPokerStarsPermittedOptions(statsViewData.CurrentHand, cell.DisplayOptions);

                if (!statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic)
                    return DisplayOptionsHelper.HitsPokerStarsPermittedOptionBasedOnPreviousHand(statsViewData.CurrentHand, cell.DisplayOptions);
            }
            else
            {
                // Outside the compact secondary layout, a hand whose history init is available or
                // that has no actions yet uses the permitted-options check, as in the IsLoaded
                // branch.
                if (!frameworkElementOptions.UseCompactLayoutSecondary)
                    if ((statsViewData.CurrentHand.IsHandHistoryInitAvailable || statsViewData.CurrentHand.HasNoActions) && statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic)
                        return DisplayOptionsHelper.HitsPokerStarsPermittedOptions(statsViewData.CurrentHand, cell.DisplayOptions);

                if (statsViewData.CurrentHand.IsHandHistoryInitAvailable || statsViewData.CurrentHand.HasNoActions)
                    if (frameworkElementOptions.UseCompactLayoutSecondary && statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic)
                        return DisplayOptionsHelper.HitsOnHandStart(statsViewData.CurrentHand,
                                                                    statsViewData.PlayerInHand,
                                                                    frameworkElementOptions.ProfileStore,
                                                                    cell.DisplayOptions,
                                                                    statsViewData.HandsCount,
                                                                    !statsViewData.IsReg,
                                                                    statsViewData.GameTypeStatData,
                                                                    cell.ContentFilterId ?? 0);

                // Non-dynamic data falls back to options judged on the previous hand.
                if (!statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic)
                    return DisplayOptionsHelper.HitsInitialOptionsBasedOnPreviousHand(statsViewData.CurrentHand,
                                                                                      statsViewData.PlayerInHand,
                                                                                      frameworkElementOptions.ProfileStore,
                                                                                      cell.DisplayOptions,
                                                                                      statsViewData.HandsCount,
                                                                                      !statsViewData.IsReg,
                                                                                      statsViewData.GameTypeStatData,
                                                                                      cell.ContentFilterId ?? 0);

                // A dynamic hand without init data only shows the cell in compact layout, and only
                // if both the initial and the dynamic options match.
                if (!statsViewData.CurrentHand.IsHandHistoryInitAvailable && statsViewData.CurrentHand.PlayerDynamicDisplayData.IsDynamic && frameworkElementOptions.UseCompactLayout)
                    return DisplayOptionsHelper.HitsInitialOptions(statsViewData.CurrentHand,
                                                                   statsViewData.PlayerInHand,
                                                                   frameworkElementOptions.ProfileStore,
                                                                   cell.DisplayOptions,
                                                                   statsViewData.HandsCount,
                                                                   !statsViewData.IsReg,
                                                                   statsViewData.GameTypeStatData,
                                                                   cell.ContentFilterId ?? 0) &&
                           DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, statsViewData.PlayerDynamicDisplayData);
            }


            return false;
        }

        /// <summary>
        /// Applies the table-layout rule to a set of candidate cells. Cells outside the table
        /// bounds get neither action. Cells with content are always shown. Cells with default
        /// content are shown only in table mode and only when both their row and their column hold
        /// some non-default cell. For example, if the only content cell is at column 0, row 0, an
        /// empty cell at column 1, row 0 is rejected because column 1 is unmarked.
        /// </summary>
        public static void ProcessCellsToShow(List<StatsTableCell> visibleCells,
                                              StatsTable statsTable,
                                              Action<StatsTableCell> showAction,
                                              Action<StatsTableCell> notShowAction)
        {
            try
            {
                bool[] visibleRows = null;
                bool[] visibleColumns = null;

                // The marker arrays exist only in table mode; the check below uses the non-table
                // test to short-circuit before indexing them.
                if (statsTable.DisplayAsTableInHud)
                {
                    visibleRows = new bool[statsTable.RowCount];
                    visibleColumns = new bool[statsTable.ColumnCount];

                    foreach (var cell in visibleCells.Where(cell => cell.Column < statsTable.ColumnCount && cell.Row < statsTable.RowCount))
                    {
                        if (!cell.IsContentDefault())
                        {
                            visibleColumns[cell.Column] = true;
                            visibleRows[cell.Row] = true;
                        }
                    }
                }

                foreach (var actualCell in visibleCells.Where(cell => cell.Column < statsTable.ColumnCount && cell.Row < statsTable.RowCount))
                {
                    if (actualCell.IsContentDefault())
                    {
                        if (!statsTable.DisplayAsTableInHud || !visibleRows[actualCell.Row] || !visibleColumns[actualCell.Column])
                        {
                            notShowAction(actualCell);
                            continue;
                        }
                    }

                    // The show action is optional; callers that build cells themselves pass null.
                    showAction?.Invoke(actualCell);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // Only index errors are caught; cells after the failing one in the loop are then
                // left without either action.
                LogSessions.Hud.LogException("IndexOutOfRangeException in StatsTableViewLogical.ProcessCellsToShow", e);
            }
        }

        /// <summary>
        /// Builds the view for one cell, wraps it in a border that carries the cell's background,
        /// border and grid position, attaches it as a logical child and records it in CellViews.
        /// CreateCellView can return null for blank text, so the border may have no child.
        /// </summary>
        private void ProcessSingleCell(StatsTableCell cell)
        {
            var frameworkElementLogical = CreateCellView(cell, _statsViewData, _frameworkElementOptions);
            // The border brush is left null when the thickness is default, so a configured brush
            // has no effect without a thickness.
            var borderLogical = new BorderLogical(frameworkElementLogical)
                               {
                                   Background = cell.Background?.Value?.Background ?? "Transparent",
                                   BorderBrush = cell.BorderThickness.IsDefault() ? null : cell.Border?.Value?.Brush,
                                   BorderThickness = cell.BorderThickness.ToThickness()
                               }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

            // A view that handles popups itself is preferred; otherwise popup-capable content gets
            // a helper built from the shared view data and options.
            if (frameworkElementLogical is IAssignPopupHelper)
                borderLogical.AssignPopupHelper = frameworkElementLogical as IAssignPopupHelper;
            else if (cell.Content is IPopupAssignable)
                borderLogical.AssignPopupHelper = new AssignPopupHelper(cell.Content as IPopupAssignable, _statsViewData, _frameworkElementOptions);

            if (cell.Background != null && cell.Background.TemplateId != default)
            {
                var filterId = cell.ContentFilterId;
                // The alignment tweak only applies when the content filter's pack id contains the
                // fixed string below and the background template's name contains "Primary".
                if (filterId.HasValue && MultyEntityExtensions.FindEntity<Filter>(filterId.Value)?.PackId?.Contains("h2nofficial") == true)
                {
                    var template = MultyEntityExtensions.FindEntity<Template<CellBackground>>(cell.Background.TemplateId);
                    if (template != null && template.Name.Contains("Primary"))
                    {
                        borderLogical.VerticalAlignment = cell.VerticalAlignment;           // using verticalAlignment and horizontalAlignment of statCell to shrink size of background
                        borderLogical.HorizontalAlignment = cell.HorizontalAlignment;       // but no other way to extend data in cell with shrinked background
                        // The margin is set only if the border has a child, since CreateCellView
                        // may have returned null.
                        if (borderLogical.FirstChild != null)
                            borderLogical.FirstChild.Margin = new Thickness(4, 4, 4, 2);
                    }
                }
            }
            AddLogicalChild(borderLogical);

            // On a duplicate key the new border is still added as a child, but the dictionary
            // keeps the first view; the event is logged and reported once to telemetry.
            if (!CellViews.ContainsKey(cell))
                CellViews.Add(cell, borderLogical);
            else
            {
                LogSessions.Main.LogWarning($"Two links to the same cell in StatsTable : Col = {cell.Column}, Row = {cell.Row}");
                Telemetry.TrackEventOnce("Two links to the same cell in StatsTable", null, null);
            }
        }

        /// <summary>
        /// Re-evaluates shown and hidden cells against new dynamic data. Shown cells with display
        /// options that no longer match are removed. Hidden non-default cells that now match are
        /// shown after the same table-layout filter used by AddCells. Does nothing once the element
        /// has left the visual tree.
        /// </summary>
        public void ApplyDynamicData(PlayerDynamicDisplayData playerDynamicDisplayData)
        {
            if (IsRemovedFromVisualTree) return;

            // Remove all views that no longer hit display options dependent on player dynamic display data
            var cellsToMove = new List<StatsTableCell>();

            // Cells with no display options are never removed by this step.
            foreach (var item in CellViews.Where(c => c.Key.DisplayOptions != null && !DisplayOptionsHelper.HitsDynamicOptions(c.Key.DisplayOptions, playerDynamicDisplayData)))
            {
                Children.Remove(item.Value);
                cellsToMove.Add(item.Key);
            }

            if (cellsToMove.Count > 0)
                RequiresUpdate = true;

            // Add views that dont't hit display options on previous updates but now hit them
            var cellsToRemove = new List<StatsTableCell>();
            // Cells moved out in this call are added to HiddenCells only after this lazy query is
            // consumed, so a cell hidden here is not reconsidered in the same pass.
            var hiddenNonDefaultCells = HiddenCells.Where(c => !c.IsDefault());

            foreach (var cell in hiddenNonDefaultCells)
            {
                // Because && binds tighter than ||, a cell qualifies either when it has options
                // that are dynamic, or the header fold rule applies, and it matches both the
                // dynamic and the initial options; or when it has no options, the table has a
                // header, hiding on fold is on and the player has not folded.
                if (cell.DisplayOptions != null &&
                    (cell.DisplayOptions.HasDynamicOptions() || _frameworkElementOptions.HasHeader && ConfigHudGeneral.I.HideHudIfFolded && !playerDynamicDisplayData.IsFolded) &&
                    DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, playerDynamicDisplayData) &&
                    DisplayOptionsHelper.HitsInitialOptions(_statsViewData.CurrentHand,
                                                            _statsViewData.PlayerInHand,
                                                            _statsViewData.CurrentHand.Hero,
                                                            cell.DisplayOptions,
                                                            _statsViewData.HandsCount,
                                                            !_statsViewData.IsReg,
                                                            _statsViewData.GameTypeStatData,
                                                            cell.ContentFilterId ?? 0) ||
                    _frameworkElementOptions.HasHeader && cell.DisplayOptions == null && ConfigHudGeneral.I.HideHudIfFolded && !playerDynamicDisplayData.IsFolded)
                    cellsToRemove.Add(cell);
            }

            foreach (var cell in cellsToMove)
            {
                CellViews.Remove(cell);
                HiddenCells.Add(cell);
            }

            if (cellsToRemove.Count > 0)
            {
                // Same pattern as AddCells: union with shown cells for row and column occupancy,
                // drop rejected candidates from the list, then build what is left.
                ProcessCellsToShow(CellViews.Keys.Union(cellsToRemove).ToList(), Table, null, cell => cellsToRemove.Remove(cell));

                if (cellsToRemove.Count > 0)
                {
                    RequiresUpdate = true;

                    foreach (var cell in cellsToRemove)
                    {
                        ProcessSingleCell(cell);
                        HiddenCells.Remove(cell);
                    }
                }
            }
        }

        /// <summary>
        /// True when at least one shown cell's content is marked to stay visible after a fold.
        /// </summary>
        public bool HasCellsShownAfterFold()
        {
            return CellViews.Any(c => c.Key.Content is IShouldBeShownAfterFold);
        }

        /// <summary>
        /// True when any shown cell's content is marked to be shown even when statistics are
        /// prohibited.
        /// </summary>
        public bool HasStatisticsProhibitedCells
        {
            get { return CellViews.Any(c => c.Key.Content is IShoudBeShownIfStatisticsProhibited); }
        }

        /// <summary>
        /// Removes every shown cell except those meant to stay after a fold and sets IsFrozen,
        /// which stops both hot key handlers. Removed cells only go to HiddenCells when the table
        /// has a header. Without a header they are dropped from both collections, and
        /// ApplyDynamicData cannot bring them back.
        /// </summary>
        public void Deactivate()
        {
            var views = CellViews.Where(c => !(c.Key.Content is IShouldBeShownAfterFold)).ToList();

            foreach (var item in views)
            {
                Children.Remove(item.Value);
                CellViews.Remove(item.Key);

                if (_frameworkElementOptions.HasHeader)
                    HiddenCells.Add(item.Key);

                IsUpdating = true;
            }

            IsFrozen = true;

            if (views.Count > 0)
                RequiresUpdate = true;
        }

        // Add views that hit display options but was removed from visual tree on previous updates
        public void ResetAndApply(PlayerDynamicDisplayData playerDynamicDisplayData)
        {
            // Clearing the flag first means IsUpdating reports false once dynamic data has been
            // reapplied.
            IsUpdating = false;

            ApplyDynamicData(playerDynamicDisplayData);
        }

        /// <summary>
        /// Picks a view type from the runtime type of the cell content; the first matching test
        /// wins. Nickname, notes icon and hands counter content fall through when the options use a
        /// custom filter, and postflop diagrams fall through when IsLoaded is set. Unmatched
        /// content gets an empty GridLogical. Blank text returns null instead.
        /// </summary>
        public FrameworkElementLogical CreateCellView(StatsTableCell cell, StatisticsViewData statsViewData, ViewState options)
        {
            if (cell.Content is NicknameCellContent && !_frameworkElementOptions.GetUseCustomFilter())
            {
                return new NicknameCellContentViewLogical((NicknameCellContent)cell.Content, statsViewData, options)
                       {
                           Margin = GetCellMargin(cell)
                       }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is CashWinRateCellContent)
            {
                return new CashWinRateViewLogical((CashWinRateCellContent)cell.Content, statsViewData, options)
                       {
                           Margin = GetCellMargin(cell)
                       }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is TextCellContent)
            {
                var content = (TextCellContent)cell.Content;
                // A nonzero color range dependency makes the view read a cloned view data whose
                // stat data is the one for that id, or null when there is no game type stat data.
                return !string.IsNullOrWhiteSpace(content.Text) ? new TextCellContentViewLogical((TextCellContent)cell.Content,
                content.ColorRangesDependancyId == 0 ? statsViewData :
                    statsViewData.Clone()
                                 .WithStatData(statsViewData.GameTypeStatData != null ? statsViewData.GameTypeStatData.GetStatData(content.ColorRangesDependancyId) : null),
                options) { Margin = GetCellMargin(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan) : null;
            }

            if (cell.Content is StatCellContent<Filter>)
            {
                return new FilterCellContentViewLogical(cell.Content as StatCellContent, statsViewData, options, cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan)
                       {
                           Margin = GetCellMargin(cell)
                       }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is StatCellContent<ExpressionStat>)
            {
                return new ExpressionStatCellContentViewLogical(cell.Content as StatCellContent<ExpressionStat>, statsViewData, options)
                       {
                           Margin = GetCellMargin(cell)
                       }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is BadgeCellContent)
            {
                return new BadgeCellContentViewLogical(cell.Content as BadgeCellContent, statsViewData.PlayerAliasKey, statsViewData.GameTypeProfile, options, statsViewData)
                       .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is PostflopDiagramCellContent && !_frameworkElementOptions.IsLoaded)
            {
                return new PostflopDiagramViewLogical((PostflopDiagramCellContent)cell.Content,
                                                      statsViewData.Clone()
                                                                   .WithStatData(statsViewData.GameTypeStatData != null ? statsViewData.GameTypeStatData.GetStatData(((PostflopDiagramCellContent)cell.Content).FilterId) : null),
                                                      options,
                                                      false,
                                                      0,
                                                      0)
                       {
                           // Width scales with the column span: a span of 2 gives a minimum width
                           // of 50; height per row comes from the HUD or popup setting depending
                           // on IsReadOnly.
                           MinWidth = cell.ColumnSpan * 25d,
                           MinHeight = cell.RowSpan * (options.IsReadOnly
                                                           ? ConfigPostflopDiagram.Instance.MinHeightPerCellInHud
                                                           : ConfigPostflopDiagram.Instance.MinHeightPerCellInPopup)
                       }
                       .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is NotesIconCellContent && !_frameworkElementOptions.GetUseCustomFilter())
            {
                return new NotesIconViewLogical(statsViewData, options)
                    .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is HandsCounterCellContent && !_frameworkElementOptions.GetUseCustomFilter())
            {
                return new HandsCounterViewLogical((HandsCounterCellContent)cell.Content, statsViewData, options)
                    .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            if (cell.Content is EffStacksizeCellContent)
            {
                return new EffStacksizeViewLogical((SystemStatCellContent)cell.Content, statsViewData, options) { Margin = GetCellMargin(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is EffStacksizeVsHeroCellContent)
            {
                return new EffStacksizeVsHeroViewLogical((SystemStatCellContent)cell.Content, statsViewData, options) { Margin = GetCellMargin(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            if (cell.Content is StacksizeCellContent)
            {
                return new StacksizeViewLogical((SystemStatCellContent)cell.Content, statsViewData, options) { Margin = GetCellMargin(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }
            // The cell reads the blinds of the current hand, so views without one (previews,
            // range reports) leave it empty.
            if (cell.Content is BlindsVsStealCellContent && statsViewData.CurrentHand != null)
            {
                return new BlindsToStealBbSbViewLogical((BlindsVsStealCellContent)cell.Content, statsViewData, options) { Margin = GetCellMargin(cell) }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
            }

            // Unknown or excluded content still gets a placeholder element, so the cell keeps its
            // slot.
            return new GridLogical();
        }

        public override FrameworkElement GetRootView()
        {
            // A plain Grid is used when editing or in table mode; read-only non-table HUDs use
            // StackingGrid.
            var grid = !_frameworkElementOptions.IsReadOnly || Table.DisplayAsTableInHud ? new Grid() : new StackingGrid();

            Columns.ForEach(c => grid.ColumnDefinitions.Add(c.ToColumnDefinition().WithMinWidth(_frameworkElementOptions.IsReadOnly ? 0 : PopupColumnMinWidth)));
            Rows.ForEach(r => grid.RowDefinitions.Add(r.ToRowDefinition().WithMinHeight(_frameworkElementOptions.IsReadOnly ? 0 : PopupRowMinHeight)));
            // Only read-only table-mode views get the rounded clipping border, so the child
            // overrides below must unwrap it.
            if (Table.DisplayAsTableInHud && _frameworkElementOptions.IsReadOnly)
            {
                return new ClippingBorder
                {
                    CornerRadius = new CornerRadius(2),
                    Child = grid
                };
            }
            return grid;
        }

        /// <summary>
        /// Children always go into the inner grid, whether or not the root is wrapped in a
        /// ClippingBorder.
        /// </summary>
        public override void AddChild(FrameworkElement root, FrameworkElement childView)
        {
            (root is ClippingBorder ? ((ClippingBorder)root).Child.Cast<Grid>() : root.Cast<Grid>()).Children.Add(childView);
        }

        public override void RemoveChild(FrameworkElement root, FrameworkElement childView)
        {
            (root is ClippingBorder ? ((ClippingBorder)root).Child.Cast<Grid>() : root.Cast<Grid>()).Children.Remove(childView);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement root)
        {
            // Returns the inner grid's children, skipping the ClippingBorder wrapper when present.
            return (root is ClippingBorder ? ((ClippingBorder)root).Child.Cast<Grid>() : root.Cast<Grid>()).Children.Cast<FrameworkElement>();
        }

        /// <summary>
        /// Produces a text dump of shown cells, one line per row that has any, matched by each
        /// view's starting column and row. Empty columns add nothing, and a border with no child
        /// adds a placeholder word. The fallback string is returned when nothing is shown.
        /// </summary>
        public string ToLayoutString()
        {
            string resString = null;

            for (int row = 0; row < Rows.Count; row++)
            {
                var rowLogicals = CellViews.Values.Where(logical => logical.Row == row).ToList();

                if (rowLogicals.Count > 0)
                {
                    for (int col = 0; col < Columns.Count; col++)
                    {
                        var cell = rowLogicals.FirstOrDefault(logical => logical.Column == col);

                        if (cell != null)
                        {
                            // Borders are unwrapped so the text shows the inner cell view instead
                            // of the wrapper.
                            if (cell is BorderLogical)
                                cell = ((BorderLogical)cell).FirstChild;

                            if (cell != null)
                                resString += cell + "  ";
                            else
                                resString += "Emty ";
                        }
                    }
                    resString += "\n";
                }
            }

            return resString ?? "no_shown_cells";
        }

        /// <summary>
        /// In read-only mode with a custom gap, both left and top margins come from the vertical
        /// gap setting, with the top reduced by 3. For example, a gap of 5 gives a left margin of 5
        /// and a top margin of 2. Otherwise the cell's own padding is used.
        /// </summary>
        public Thickness GetCellMargin(StatsTableCell cell)
        {

            if (_frameworkElementOptions.IsReadOnly && ConfigHudGeneral.I.CustomGapBetweenStats)
                return new Thickness(ConfigHudGeneral.I.GapBetweenStatsY, ConfigHudGeneral.I.GapBetweenStatsY - 3, 0, 0);

            return cell.Padding.ToThickness();
        }
    }
}
