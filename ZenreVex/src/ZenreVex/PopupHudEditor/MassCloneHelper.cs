/*
 * Copies stat table cells, stat page items or filter containers, and points each copy at a filter
 * returned by CloneFilter instead of the one it referenced. Narrowing choices from a
 * MassCloneDialogResult (positions, stack ranges, player count) can also be written into display
 * options through SetDisplayOptions. CloneCells does the core work: it copies the given cells into
 * a new StatsTable rebased to row and column 0. CloneSelectedCellsInserted places that table below
 * the selection in the same table, while CloneSelectedCellsSeparate wraps it in a new stat page
 * item. ImposeActionOnFilter and ImposeAction overlay a template filter's action rows and options
 * onto an existing filter by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Common.Attributes;
using ZenreVex.Model;
using ZenreVex.Poker;
using Common;
using Gurock.SmartInspect;
using System.ComponentModel;


namespace ZenreVex.PopupHudEditor
{
    public partial class MassCloneHelper
    {
        /// <summary>
        /// Union of every seat flag. A dialog choice equal to this, or zero, means any position and
        /// leaves positions untouched in SetDisplayOptions and CloneByCriteria.
        /// </summary>
        private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

        List<Tuple<int, int>> _list = new List<Tuple<int, int>>();

        EntityRepository<Filter> _factory = Workflow.Get<EntityRepository<Filter>>();

        public void CloneSelectedCellsInserted(StatsTableViewModel vm, MassCloneDialogResult dialogResult)
        {
            var cellsToClone = vm.SelectedCells.Select(a => a.GetModel()).ToList();

            var cloned = CloneCells(cellsToClone, dialogResult);

            // maxRow is one past the bottom of the selection: a cell at row 3 with RowSpan 2 gives
            // 5.
            var maxRow = vm.SelectedCells.Max(a => a.Row + a.RowSpan);
            var minRow = vm.SelectedCells.Min(a => a.Row);
            var minColumn = vm.SelectedCells.Min(a => a.Column);

            // AddRow is called at maxRow once per row of the cloned table, making room for the
            // copied block directly below the selection.
            for (int i = 0; i < cloned.RowCount; i++)
            {
                vm.AddRow(maxRow);
            }

            foreach (var cell in cloned.Cells)
            {
                // Clones come back zero-based from CloneCells. For example, a clone at row 0,
                // column 1 with minColumn 2 and maxRow 5 moves to row 5, column 3.
                cell.Column += minColumn;
                cell.Row += maxRow;
                vm.ReplaceCell(new StatsTableCellViewModel(vm, cell, vm.UndoRedoManager));
            }
        }

        public StatPageItemViewModel CloneSelectedCellsSeparate(StatPageItemViewModel vm, MassCloneDialogResult dialogResult)
        {
            if (vm == null)
                throw new ArgumentNullException("vm");

            if (dialogResult == null)
                throw new ArgumentNullException("dialogResult");

            // Content must be a StatsTableViewModel, and only its selected cells are copied.
            var cellsToClone = vm.Content.Cast<StatsTableViewModel>().SelectedCells.Select(a => a.GetModel()).ToList();

            // Display options are not set per cell here. They are set once on the new item further
            // down.
            var cloned = CloneCells(cellsToClone, dialogResult, false);

            var statPageItemModel = vm.GetModel().CloneByProto();

            statPageItemModel.Content = cloned;
            // The new item keeps its width and height but is moved to the origin.
            statPageItemModel.Bounds = new System.Windows.Rect(0, 0, statPageItemModel.Bounds.Width, statPageItemModel.Bounds.Height);

            // The dialog criteria are applied only when it asks both to apply display conditions
            // and to clone by parameters.
            if (dialogResult.ApplyDisplayConditions && dialogResult.CloneByParameters)
                SetDisplayOptions(statPageItemModel.GetOrCreateDisplayOptions(), dialogResult);

            return StatPageItemViewModelFactory.GetViewModel(statPageItemModel, vm.UndoRedoManager, vm.Parent);
        }


        public T Clone<T>(T obj, MassCloneDialogResult dialogRes) where T : IFilterContainer
        {
            if (dialogRes == null)
                throw new ArgumentNullException("dialogRes");

            // Only the copy is repointed: its FilterId is set to the cloned filter's Id, and obj
            // keeps its original FilterId. If the id does not resolve to a Filter, the copy keeps
            // the same id.
            var model = obj.CloneByProto();
            var filter = model.FilterId.FindEntity<Filter>();

            if (filter != null)
            {
                var newFilter = CloneFilter(filter, dialogRes);
                model.FilterId = newFilter.Id;
            }

            return model;
        }

        #region Private methods

        /// <summary>
        /// A cell whose cloning throws is logged as a warning and skipped, so the returned table
        /// can hold fewer cells than were passed in.
        /// </summary>
        public StatsTable CloneCells(List<StatsTableCell> cellsToClone, MassCloneDialogResult dialogRes, bool applyDisplayOptions = true)
        {
            if (dialogRes == null)
                throw new ArgumentNullException("dialogRes");

            // Computes the bounding box, with maxColumn and maxRow as exclusive ends. For example,
            // cells at (row 2, col 1, 1x1) and (row 4, col 3, RowSpan 2) give columns 1 to 4 and
            // rows 2 to 6, a table 3 columns by 4 rows.
            int minColumn = Int32.MaxValue;
            int maxColumn = 0;
            int minRow = Int32.MaxValue;
            int maxRow = 0;

            foreach (var cell in cellsToClone)
            {
                if (cell.Column < minColumn)
                    minColumn = cell.Column;
                if (cell.Column + cell.ColumnSpan > maxColumn)
                    maxColumn = cell.Column + cell.ColumnSpan;
                if (cell.Row < minRow)
                    minRow = cell.Row;
                if (cell.Row + cell.RowSpan > maxRow)
                    maxRow = cell.Row + cell.RowSpan;
            }

            var copies = new StatsTable(maxColumn - minColumn, maxRow - minRow);

            foreach (var cell in cellsToClone)
            {
                try
                {
                    var newCell = cell.CloneByProto();

                    var filterContainer = newCell.Content as IFilterContainer;
                    // The filter id comes from an IFilterContainer on the copied content, or else
                    // from an IMultiEntityContainer on the original cell's content.
                    var id = filterContainer != null
                        ? filterContainer.FilterId
                        : (cell.Content as IMultiEntityContainer)?.EntityId;

                    if (id.HasValue)
                    {
                        var filter = id.Value.FindEntity<Filter>();
                        if (filter != null)
                        {
                            var newFilter = CloneFilter(filter, dialogRes);

                            // The copied content is repointed to the cloned filter through
                            // whichever of the two container interfaces it implements. If it
                            // implements neither, it is left as is.
                            if (newCell.Content.Is<IFilterContainer>())
                            {
                                newCell.Content.Cast<IFilterContainer>().FilterId = newFilter.Id;
                            }
                            else if (newCell.Content.Is<IMultiEntityContainer<Filter>>())
                            {
                                newCell.Content.Cast<IMultiEntityContainer<Filter>>().EntityId = newFilter.Id;
                            }
                        }
                    }

                    // Shifts each copy so the bounding box's top-left becomes (0,0), matching the
                    // table size computed above.
                    newCell.Row -= minRow;
                    newCell.Column -= minColumn;

                    copies.ReplaceCell(newCell);

                    // This step is skipped when the caller passes applyDisplayOptions false, as
                    // CloneSelectedCellsSeparate does.
                    if (applyDisplayOptions && dialogRes.ApplyDisplayConditions && dialogRes.CloneByParameters)
                        SetDisplayOptions(newCell.GetOrCreateDisplayOptions(), dialogRes);
                }
                catch (Exception e)
                {
                    LogSessions.Editor.LogExceptionUnique("in MassCloneHelper.CloneCells", e, level: Level.Warning);
                }
            }

            return copies;
        }

        /// <summary>
        /// Writes only criteria that narrow something: positions other than zero or all seats,
        /// stack ranges other than zero to infinity, and player counts other than 2 to 10. All
        /// other fields keep their values, and the same instance is returned.
        /// </summary>
        public DisplayOptions SetDisplayOptions(DisplayOptions displayOptions, MassCloneDialogResult dialogRes)
        {
            if (dialogRes.PlayerPosition > 0 && dialogRes.PlayerPosition != AllPositions)
                displayOptions.Position = dialogRes.PlayerPosition;

            // The villain choice is stored in HerosPosition.
            if (dialogRes.VillainPosition > 0 && dialogRes.VillainPosition != AllPositions)
                displayOptions.HerosPosition = dialogRes.VillainPosition;

            if (!dialogRes.EffStackOnFirstActionRange.IsZeroToInf)
            {
                // The effective-stack range goes into either the AmongVpiped pair or the plain
                // pair, together with the BB unit flag. The range is cloned, so the dialog's
                // instance is not shared.
                if (dialogRes.IsEffStackAmongVpiped)
                {
                    displayOptions.EffStackOnFirstActionAmongVpipedRange = dialogRes.EffStackOnFirstActionRange.Clone();
                    displayOptions.IsEffStackOnFirstActionAmongVpipedInBB = dialogRes.IsEffStacksizeInBB;
                }
                else
                {
                    displayOptions.EffStackOnFirstActionRange = dialogRes.EffStackOnFirstActionRange.Clone();
                    displayOptions.IsEffStackOnFirstActionInBB = dialogRes.IsEffStacksizeInBB;
                }
            }

            if (!dialogRes.InitialStacksizeRange.IsZeroToInf)
            {
                // The initial-stack range lands in the BB field or the M field depending on
                // IsInitialStacksizeInBB.
                if (dialogRes.IsInitialStacksizeInBB)
                    displayOptions.InitialStacksizeInBBRange = dialogRes.InitialStacksizeRange.Clone();
                else
                    displayOptions.InitialStacksizeInMRange = dialogRes.InitialStacksizeRange.Clone();
            }

            if (!dialogRes.PlayersCount.IsFrom2To10)
                displayOptions.InitialPlayersRange = dialogRes.PlayersCount.Clone();

            return displayOptions;
        }

        /// <summary>
        /// Клонирует фильтр с указанными по параметрам на входе
        /// </summary>
        public Filter CloneByCriteria(Filter filterToClone, Positions playerPosition, Positions villainPosition,
            Range playerEffStacksize, Range playerInitialStacksize, bool isEffStackInBB,
            bool isInitialStacksizeInBB, bool isEffStackAmongVpiped,
            Range playersCount, string newFilterName)
        {
            if (filterToClone == null)
                throw new ArgumentNullException("filterToClone");

            Filter filterCloned = null;

            // Every change below is made on the object CloneObject returns under newFilterName.
            // filterToClone itself is not written to here.
            filterCloned = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone, false);

            // A chosen player position is stored once as a hand option, and each of the player's
            // actions is reset to all seats, so positions are no longer limited per action.
            if (playerPosition > 0 && playerPosition != AllPositions)
            {
                filterCloned.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (int)playerPosition);
                filterCloned.GetAllActions().Where(a => a.IsPlayersAction).ForEach(a => a.Positions = AllPositions);
            }

            // A chosen villain position is written into every action not marked as the player's.
            if (villainPosition > 0 && villainPosition != AllPositions)
                filterCloned.GetAllActions().Where(a => !a.IsPlayersAction).ForEach(a => a.Positions = villainPosition);

            // Only the player's first actions get stack bounds. A left bound near zero or a right
            // bound of +infinity counts as open and writes no parameter. The among-VPIP and BB
            // flags select one of four Left/Right parameter pairs.
            if (!playerEffStacksize.IsZeroToInf)
                foreach (var action in filterCloned.GetFirstActions(a => a.IsPlayersAction).NotNull())
                {
                    // For example, with the among-VPIP flag false, the BB flag true and a range of
                    // 20 to infinity, only EffStacksizeInBBLeft = 20 is written.
                    if (!playerEffStacksize.Left.IsAlmostZero(1e-05))
                        action.Pars.AddOrSet(isEffStackAmongVpiped
                            ? (isEffStackInBB
                                ? ActionParameters.EffStacksizeAmongVpipedInBBLeft
                                : ActionParameters.EffStacksizeAmongVpipedInMLeft)
                            : (isEffStackInBB
                                ? ActionParameters.EffStacksizeInBBLeft
                                : ActionParameters.EffStacksizeInMLeft), playerEffStacksize.Left);

                    if (!double.IsPositiveInfinity(playerEffStacksize.Right))
                        action.Pars.AddOrSet(isEffStackAmongVpiped
                            ? (isEffStackInBB
                                ? ActionParameters.EffStacksizeAmongVpipedInBBRight
                                : ActionParameters.EffStacksizeAmongVpipedInMRight)
                            : (isEffStackInBB
                                ? ActionParameters.EffStacksizeInBBRight
                                : ActionParameters.EffStacksizeInMRight), playerEffStacksize.Right);
                }

            if (!playerInitialStacksize.IsZeroToInf)
                foreach (var action in filterCloned.GetFirstActions(a => a.IsPlayersAction).NotNull())
                {
                    // The initial-stack bounds follow the same open-end rule, choosing between the
                    // BB and M parameter pairs.
                    if (!playerInitialStacksize.Left.IsAlmostZero(1e-05))
                        action.Pars.AddOrSet(isInitialStacksizeInBB
                                ? ActionParameters.StacksizeInBBLeft
                                : ActionParameters.StacksizeInMLeft,
                            playerInitialStacksize.Left);

                    if (!double.IsPositiveInfinity(playerInitialStacksize.Right))
                        action.Pars.AddOrSet(isInitialStacksizeInBB
                                ? ActionParameters.StacksizeInBBRight
                                : ActionParameters.StacksizeInMRight,
                            playerInitialStacksize.Right);
                }

            // A left bound of 2 or a right bound of at least 9.999999 counts as open. For example,
            // a range of 3 to 10 sets only PlayersInHandLeft, to 3 after RoundDeviation.
            if (!playersCount.IsFrom2To10)
            {
                if (!playersCount.Left.IsAlmostEqual(2, 1e-06))
                    filterCloned.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandLeft, playersCount.Left.RoundDeviation());

                if (playersCount.Right < 9.999999)
                    filterCloned.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandRight, playersCount.Right.RoundDeviation());
            }

            return filterCloned;
        }

        /// <summary>
        /// Clones filterToClone under newFilterName, then overlays template onto the copy.
        /// </summary>
        private Filter CreateCorrectFilter(Filter filterToClone, Filter template, string newFilterName)
        {
            if (filterToClone == null)
                throw new ArgumentNullException("filterToClone");

            if (template == null)
                throw new ArgumentNullException("template");

            Filter filterCloned = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone);

            ImposeActionOnFilter(filterCloned, template);

            return filterCloned;
        }

        public Filter ImposeActionOnFilter(Filter filter, Filter template)
        {
            if (filter == null)
                throw new ArgumentNullException("filter");

            if (template == null)
                throw new ArgumentNullException("template");
            
            // The overlay works on a copy of template, whose rows, actions and details are then
            // inserted into filter directly.
            template = new ObjectCopierProto().Clone(template);

            foreach (var templateActionsRowsAtStreet in template.StreetsSorted())
            {
                var templateActionRows = templateActionsRowsAtStreet.ActionRows;
                if (templateActionRows.Count > 0)
                {
                    var actionRowsInFilter = filter.GetOrCreateStreetOptions(templateActionsRowsAtStreet.Street).ActionRows;
                    // Rows are matched by position: template row i merges its actions into the
                    // filter's row i if that row exists, otherwise it is appended. IndexOf yields
                    // the first equal row, so a row equal to an earlier one takes that earlier
                    // index.
                    foreach (var templateActionRow in templateActionRows)
                    {
                        var index = templateActionRows.IndexOf(templateActionRow);
                        if (actionRowsInFilter.Count > index)
                        {
                            ImposeAction(templateActionRow.Actions, actionRowsInFilter.ElementAt(index).Actions);
                        }
                        else
                        {
                            actionRowsInFilter.Add(templateActionRow);
                        }
                    }
                }

                // Street details are replaced only when the template's are set and not default.
                if (templateActionsRowsAtStreet.StreetDetails != null && !templateActionsRowsAtStreet.StreetDetails.IsDefault())
                    filter.GetOrCreateStreetOptions(templateActionsRowsAtStreet.Street).StreetDetails = templateActionsRowsAtStreet.StreetDetails;
            }

            // Each template hand option replaces every filter option in the same group, as
            // AddHandOptionParameter does.
            if (!template.IsHandOptionsDefault())
                template.HandOptions.ForEach(a =>
                    AddHandOptionParameter(filter.HandOptions, a.Key, a.Value));

            if (!template.HandStregth.IsDefault())
                filter.HandStregth = template.HandStregth;

            return filter;
        }

        private void AddHandOptionParameter(Dictionary<HandOptionParameters, double> originalDictionary, HandOptionParameters hp, double value)
        {
            // Every key sharing hp's GroupAttribute Id is removed before hp is added, leaving one
            // value per group. Keys with no group attribute are kept. Because hp itself has that
            // group, the Add cannot collide with an existing hp key.
            var group = hp.GetEnumAttribute<GroupAttribute>().Id;

            originalDictionary.RemoveAll(a =>
            {
                var grAttribute = a.Key.GetEnumAttribute<GroupAttribute>();

                if (grAttribute == null)
                    return false;

                return grAttribute.Id == group;
            });

            originalDictionary.Add(hp, value);
        }

        /// <summary>
        /// Replaces actions position by position: template action i overwrites the filter's action
        /// i, and extra template actions are appended. Filter actions beyond the template's length
        /// stay, so [a, b, c] overlaid with [x, y] becomes [x, y, c].
        /// </summary>
        public void ImposeAction(List<ActionInFilter> actionsTemplate, List<ActionInFilter> actionsInFilter)
        {
            foreach (var action in actionsTemplate)
            {
                var index = actionsTemplate.IndexOf(action);
                if (actionsInFilter.Count > index)
                {
                    actionsInFilter.RemoveAt(index);
                    actionsInFilter.Insert(index, action);
                }
                else
                    actionsInFilter.Add(action);
            }
        }

        #endregion
    }
}
