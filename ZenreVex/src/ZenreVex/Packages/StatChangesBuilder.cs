/*
 * Builds a StatChanges object through chained calls that each return the same builder. Position
 * calls overwrite the player or villain position filter, and Name and Parameter set labels.
 * Action, sizing, IP and OOP calls queue edits to a Filter without applying them; they are
 * composed into Changes.ActionOnFilter in call order, for whoever later runs that delegate on a
 * Filter. The Cursor starts on the table's cell at 0,0 and is moved with MoveTo, so that the
 * FromLeftSide calls can read a position from text to the left of the current cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using NCalc;

namespace ZenreVex.Packages
{
    public class StatChangesBuilder
    {
        public StatsTableCursor Cursor;

        /// <summary>
        /// StatsTableCursor throws on a null table, so a builder always has a cursor.
        /// </summary>
        public StatChangesBuilder(StatsTable table)
        {
            Cursor = new StatsTableCursor(table);
        }

        /// <summary>
        /// Each builder call writes into this one instance, so a later call overwrites any scalar
        /// field that an earlier call set.
        /// </summary>
        public StatChanges Changes = new StatChanges();

        /// <summary>
        ///     Перемещает курсор по данным шаблона
        /// </summary>
        public StatChangesBuilder MoveTo(StatsTableCell cell)
        {
            if (cell == null) throw new ArgumentNullException("cell");
            Cursor.To(cell);
            return this;
        }

        public StatChangesBuilder PlayerPositionFromLeftSide()
        {
            // Each TryReadPositions attempt writes pos, but FirstOrDefault stops at the first cell
            // that parses, so after the scan pos holds that cell's value.
            var pos = default(Positions);
            // Cells are tried nearest first, because GetLeftCells orders them by descending
            // column, and non-text cells are skipped.
            var cursor = Cursor.GetLeftCells().FirstOrDefault(c => c.IsTextual && PackageCellDataReader.TryReadPositions(c.TextContent.Text, out pos));
            // If no position can be read to the left, PlayerPositions stays as it was rather than
            // being set to the default.
            if (cursor != null)
            {
                Changes.PlayerPositions = pos;
            }

            return this;
        }

        public StatChangesBuilder VillainPositionFromLeftSide()
        {
            var pos = default(Positions);
            // The scan is the same as in PlayerPositionFromLeftSide, but the result goes to the
            // villain filter.
            var cursor = Cursor.GetLeftCells().FirstOrDefault(c => c.IsTextual && PackageCellDataReader.TryReadPositions(c.TextContent.Text, out pos));
            if (cursor != null)
                Changes.VillainPositions = pos;

            return this;
        }

        /// <summary>
        ///     Изменяет фильтр на позиции оппонента
        /// </summary>
        public StatChangesBuilder VillainPosition(Positions pos)
        {
            Changes.VillainPositions = pos;
            return this;
        }

        /// <summary>
        ///     Изменяет фильтр на позиции игрока
        /// </summary>
        public StatChangesBuilder PlayerPosition(Positions pos)
        {
            Changes.PlayerPositions = pos;
            return this;
        }

        /// <summary>
        /// Reading these properties changes state: each getter calls a setter method and returns
        /// the builder, so reading BBvsSB sets the player to BB and the villain to SB. A position
        /// call replaces the earlier value instead of adding to it.
        /// </summary>
        public StatChangesBuilder BBvsSB => PlayerOnBB.VillainOnSB;
        public StatChangesBuilder MP1vsMP2 => PlayerPosition(Positions.MP1).VillainPosition(Positions.MP2);
        public StatChangesBuilder BlindsVsBTN => PlayerOnBlinds.VillainOnBTN;
        public StatChangesBuilder PlayerOnBTN => PlayerPosition(Positions.BTN);
        public StatChangesBuilder PlayerOnSB => PlayerPosition(Positions.SB);
        public StatChangesBuilder PlayerOnBB => PlayerPosition(Positions.BB);

        /// <summary>
        /// The flags are combined with |, so this one filter covers the straddle and both blinds.
        /// </summary>
        public StatChangesBuilder PlayerOnBlinds => PlayerPosition(Positions.Straddle | Positions.BB | Positions.SB);

        public StatChangesBuilder PlayerOnEP => PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);

        public StatChangesBuilder PlayerOnCO => PlayerPosition(Positions.CO);

        public StatChangesBuilder VillainOnBB => VillainPosition(Positions.BB);

        public StatChangesBuilder VillainOnBTN => VillainPosition(Positions.BTN);

        /// <summary>
        ///     Когда только BTN или CO
        /// </summary>
        public StatChangesBuilder VillainOnBtnCo => VillainPosition(Positions.BTN | Positions.CO);

        public StatChangesBuilder VillainOnSB => VillainPosition(Positions.SB);

        public StatChangesBuilder VillainOnBlinds => VillainPosition(Positions.SB | Positions.BB);

        public StatChangesBuilder VillainOnEP => VillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);

        /// <summary>
        /// This runs at filter time on the last of the filter's player actions, so it marks
        /// whichever action is last when the composed delegate reaches this step. It also replaces
        /// any earlier Parameter label.
        /// </summary>
        public StatChangesBuilder IP => ChangeFilter(f => f.GetAllPlayerActions().Last().SetPar(ActionParameters.IsInPositionToEveryone, true)).Parameter("IP");
        public StatChangesBuilder OOP => ChangeFilter(f => f.GetAllPlayerActions().Last().SetPar(ActionParameters.IsOutOfPositionToEveryone, true)).Parameter("OOP");
        /// <summary>
        /// Player and villain actions differ only in the isPlayersAction flag passed to AddAction.
        /// </summary>
        public StatChangesBuilder PlayerRaises => AddAction(ActionTypes.Raise, true);
        public StatChangesBuilder PlayerCalls => AddAction(ActionTypes.Call, true);
        public StatChangesBuilder PlayerChecks => AddAction(ActionTypes.Check, true);
        public StatChangesBuilder PlayerFolds => AddAction(ActionTypes.Fold, true);

        public StatChangesBuilder PlayerBets => AddAction(ActionTypes.Bet, true);

        public StatChangesBuilder VillainRaises => AddAction(ActionTypes.Raise, false);
        public StatChangesBuilder VillainCalls => AddAction(ActionTypes.Call, false);
        public StatChangesBuilder VillainChecks => AddAction(ActionTypes.Check, false);
        public StatChangesBuilder VillainFolds => AddAction(ActionTypes.Fold, false);


        public StatChangesBuilder VillainBets => AddAction(ActionTypes.Bet, false);

        public StatChangesBuilder AddAction(ActionTypes actionType, bool isPlayersAction)
        {
            // The change is deferred: when ActionOnFilter runs, one new action is appended to
            // every action row of the last-actions street data.
            ChangeFilter(f => f.GetLastActionsStreetData().ActionRows.ForEach(a => a.Actions.Add(new ActionInFilter(actionType, isPlayersAction, null))));
            return this;
        }

        public StatChangesBuilder ChangeFilter(Action<Filter> action)
        {
            // The first edit is stored as it is; each later edit wraps the previous delegate so
            // that all edits run in call order. For example, PlayerRaises followed by IP appends
            // the raise first and then sets the in-position flag.
            if (Changes.ActionOnFilter == null)
                Changes.ActionOnFilter = action;
            else
            {
                var oldA = Changes.ActionOnFilter;
                Changes.ActionOnFilter = f =>
                {
                    oldA(f);
                    action(f);
                };
            }

            return this;
        }

        public StatChangesBuilder Parameter(string par)
        {
            // This overwrites the label; IP and OOP also call it, so the last call wins.
            Changes.Parameter = par;
            return this;
        }

        /// <summary>
        ///     Изменяет ActionParameters.AmountToPotLeft и Right
        /// </summary>
        public StatChangesBuilder BetSizingToPot(double left, double? right, Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            return BetSizing(left, right, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight, getActions);
        }

        /// <summary>
        ///     Изменяет ActionParameters.AmountInBBLeft и Right
        /// </summary>
        public StatChangesBuilder BetSizing(double left, double? right, Func<Filter, ActionInFilter> getAction)
        {
            // The single chosen action is wrapped in a one-item sequence so that the shared
            // overload can handle it.
            return BetSizing(left, right, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight, a => getAction(a).ToIEnumerableWithSingleItem());
        }

        /// <summary>
        ///     Изменяет ActionParameters.AmountInBBLeft и Right
        /// </summary>
        public StatChangesBuilder BetSizing(double left, double? right, Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            return BetSizing(left, right, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight, getActions);
        }

        /// <summary>
        ///     Изменяет переданные параметры
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        public StatChangesBuilder BetSizing(double left, double? right, ActionParameters leftPar, ActionParameters rightPar, Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            // The sizing is applied to each action the selector returns when the filter is edited.
            // A null right value leaves any existing right bound on the action unchanged.
            ChangeFilter(f => getActions(f).ForEach(action =>
            {
                action.SetPar(leftPar, left);
                if (right.HasValue) action.SetPar(rightPar, right.Value);
            }));
            // Bounds in big blinds are also stored on Changes, overwriting any earlier sizing call;
            // they name the stat in bb, so bounds relative to the pot are not stored.
            if (leftPar == ActionParameters.AmountInBBLeft)
            {
                Changes.BetSizingLeft = left;
                Changes.BetSizingRight = right;
            }

            return this;
        }

        public StatChangesBuilder Name(string statName)
        {
            Changes.Name = statName;
            return this;
        }
    }
}
