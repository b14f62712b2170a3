/*
 * Works out the border thickness of one stats table cell from the BorderType and EdgeValue in the
 * options and from the other cells in the given list. Except for All, it first checks each of the
 * four sides for another cell in the list that touches that side, then draws a side or leaves it
 * out by whether it is shared, depending on the type. Two cells touch on a side when one's end
 * column or row (start plus span) equals the other's start and their spans on the other axis
 * overlap, tested in both directions. An unknown border type throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class StatsTableBorderHelper
    {
        public static Thickness GetBorderThickness(StatsTableCellViewModel cell, IList<StatsTableCellViewModel> cells, BorderOptions options)
        {
            // All draws every side at EdgeValue and skips the neighbour scan.
            if(options.BorderType == BorderTypes.All)
                return new Thickness(options.EdgeValue);

            var isCellSharedBetweenLeftNeighbour = false;
            var isCellSharedBetweenTopNeighbour = false;
            var isCellSharedBetweenRightNeighbour = false;
            var isCellSharedBetweenBottomNeighbour = false;

            // Every other cell in the list is tested; the flags are ORed, so one touching cell is
            // enough to mark a side as shared.
            foreach(var possibleNeighbour in cells.NotEqual(cell)) {
                isCellSharedBetweenLeftNeighbour = isCellSharedBetweenLeftNeighbour || StatsTableBorderHelper.IsCellNeighbourOnLeft(cell, possibleNeighbour);
                isCellSharedBetweenTopNeighbour = isCellSharedBetweenTopNeighbour || StatsTableBorderHelper.IsCellNeighbourOnTop(cell, possibleNeighbour);
                isCellSharedBetweenRightNeighbour = isCellSharedBetweenRightNeighbour || StatsTableBorderHelper.IsCellNeighbourOnRight(cell, possibleNeighbour);
                isCellSharedBetweenBottomNeighbour = isCellSharedBetweenBottomNeighbour || StatsTableBorderHelper.IsCellNeighbourOnBottom(cell, possibleNeighbour);
            }

            // Outer draws only the edges that touch no other cell, i.e. the outline of the
            // cell group.
            if(options.BorderType == BorderTypes.Outer)
                return ThicknessHelper.Create(
                    !isCellSharedBetweenLeftNeighbour,
                    !isCellSharedBetweenTopNeighbour,
                    !isCellSharedBetweenRightNeighbour,
                    !isCellSharedBetweenBottomNeighbour).Multiply(options.EdgeValue);

            // Each single-side type draws its side only when no neighbour touches it, so inside a
            // group only the cells on that outer edge show it.
            if(options.BorderType == BorderTypes.LeftOnly)
                return ThicknessHelper.Create(
                    !isCellSharedBetweenLeftNeighbour,
                    false,
                    false,
                    false).Multiply(options.EdgeValue);

            if(options.BorderType == BorderTypes.TopOnly)
                return ThicknessHelper.Create(
                    false,
                    !isCellSharedBetweenTopNeighbour,
                    false,
                    false).Multiply(options.EdgeValue);

            if(options.BorderType == BorderTypes.RightOnly)
                return ThicknessHelper.Create(
                    false,
                    false,
                    !isCellSharedBetweenRightNeighbour,
                    false).Multiply(options.EdgeValue);

            if(options.BorderType == BorderTypes.BottomOnly)
                return ThicknessHelper.Create(
                    false,
                    false,
                    false,
                    !isCellSharedBetweenBottomNeighbour).Multiply(options.EdgeValue);

            // Inner is the reverse of Outer: only edges shared with a neighbour get a border.
            if(options.BorderType == BorderTypes.Inner)
                return ThicknessHelper.Create(
                    isCellSharedBetweenLeftNeighbour,
                    isCellSharedBetweenTopNeighbour,
                    isCellSharedBetweenRightNeighbour,
                    isCellSharedBetweenBottomNeighbour
                ).Multiply(options.EdgeValue);

            // NoBoder gives zero on every side.
            if(options.BorderType == BorderTypes.NoBoder)
                return new Thickness();

            // Any other BorderType value ends here.
            throw new ArgumentOutOfRangeException(nameof(options));
        }

        /// <summary>
        /// Left neighbour: the neighbour's end column equals the cell's start column. Example: a
        /// neighbour at column 1 with span 2 ends at 3 and so touches a cell at column 3, if their
        /// row ranges overlap.
        /// </summary>
        public static bool IsCellNeighbourOnLeft(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
            => possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan == cell.Column
                && (new Range(cell.Row, cell.Row + cell.RowSpan).Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan))
                    || new Range(cell.Row, cell.Row + cell.RowSpan).IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan)));

        /// <summary>
        /// Top neighbour: the neighbour's end row equals the cell's start row, and their column
        /// ranges overlap.
        /// </summary>
        public static bool IsCellNeighbourOnTop(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
            => possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan == cell.Row
                && (new Range(cell.Column, cell.Column + cell.ColumnSpan).Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan))
                    || new Range(cell.Column, cell.Column + cell.ColumnSpan).IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan)));

        /// <summary>
        /// Right neighbour: the cell's end column equals the neighbour's start column, and their
        /// row ranges overlap.
        /// </summary>
        public static bool IsCellNeighbourOnRight(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
            => cell.Column + cell.ColumnSpan == possibleNeighbourCell.Column
                && (new Range(cell.Row, cell.Row + cell.RowSpan).Overlaps(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan))
                    || new Range(cell.Row, cell.Row + cell.RowSpan).IsOverlappedBy(new Range(possibleNeighbourCell.Row, possibleNeighbourCell.Row + possibleNeighbourCell.RowSpan)));

        /// <summary>
        /// Bottom neighbour: the cell's end row equals the neighbour's start row, and their column
        /// ranges overlap.
        /// </summary>
        public static bool IsCellNeighbourOnBottom(StatsTableCellViewModel cell, StatsTableCellViewModel possibleNeighbourCell)
            => cell.Row + cell.RowSpan == possibleNeighbourCell.Row
                && (new Range(cell.Column, cell.Column + cell.ColumnSpan).Overlaps(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan))
                    || new Range(cell.Column, cell.Column + cell.ColumnSpan).IsOverlappedBy(new Range(possibleNeighbourCell.Column, possibleNeighbourCell.Column + possibleNeighbourCell.ColumnSpan)));
    }
}
