/*
 * Keeps one current cell of a StatsTable and moves it by offsets, by absolute coordinates, by cell
 * text, or by row and column titles, with each move returning the cursor for chaining. A move that
 * finds no target cell throws. GetCell and the range getters only read cells around the cursor and
 * never move it. Once the cursor is in place, it returns the filter or expression stat stored in
 * the current cell, and StatChangesBuilder uses GetLeftCells to read labels to the left of that
 * cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Model.Helpers;
using Common;

namespace ZenreVex.Packages
{
    public class StatsTableCursor
    {
        public StatsTable Table;

        public StatsTableCell Cell;

        /// <summary>
        /// Reads return 0 when there is no current cell. Setting X looks up the new column in the
        /// current row and throws if no cell exists there.
        /// </summary>
        public int X
        {
            get => Cell?.Column ?? 0;
            set
            {
                Cell = Table.GetCell(value, Y);
                if (Cell == null) throw new InvalidOperationException($"Can't set cursor to an empty cell {value}; {Y}");
            }
        }

        public int Y
        {
            get => Cell?.Row ?? 0;
            set
            {
                Cell = Table.GetCell(X, value);
                if (Cell == null) throw new InvalidOperationException($"Can't set cursor to a non existing cell {X}; {value}");
            }
        }

        public StatsTableCursor(StatsTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            Table = table;
            // If GetCell returns null here, X and Y both read as 0.
            Cell = table.GetCell(0, 0);
        }

        public StatsTableCursor To(StatsTableCell cell)
        {
            if (cell == null) throw new ArgumentNullException("cell");
            Cell = cell;
            return this;
        }

        public StatsTableCursor To(int x, int y)
        {
            Cell = Table.GetCell(x, y);
            if (Cell == null) throw new InvalidOperationException($"Can't set cursor to a non existing cell {x}; {y}");
            return this;
        }

        public StatsTableCursor To(string cellText, bool ignoreCase = true)
        {
            // The first match in TextCellsSorted order wins; Enumerable.First throws
            // InvalidOperationException when no cell matches.
            Cell = Table.TextCellsSorted.First(t => CompareCellText(cellText, t.TextContent.Text, ignoreCase));
            if (Cell == null) throw new InvalidOperationException("Can't set cursor to a non existing cell. cellText=" + cellText);
            return this;
        }

        public static bool CompareCellText(string text1, string text2, bool ignoreCase = true)
        {
            // Two nulls are equal, and null never equals text. Newlines become spaces and both
            // ends are trimmed, so "A\nB " matches "a b" when ignoreCase is set.
            if (text1 == null) return text2 == null;
            if (text2 == null) return text1 == null;
            if (ignoreCase)
                return text1.Replace("\n", " ").Trim().ToLower() == text2.Replace("\n", " ").Trim().ToLower();
            return text1.Replace("\n", " ").Trim() == text2.Replace("\n", " ").Trim();
        }

        public StatsTableCursor Down(int dy = 1)
        {
            // Relative moves go through the X and Y setters, so Down(2) from 2,3 looks up 2,5 and
            // throws if no cell is there.
            Y += dy;
            return this;
        }

        public StatsTableCursor Up(int dy = 1)
        {
            Y -= dy;
            return this;
        }

        public StatsTableCursor Right(int dx = 1)
        {
            X += dx;
            return this;
        }

        public StatsTableCursor Left(int dx = 1)
        {
            X -= dx;
            return this;
        }

        public StatsTableCursor RightTo99()
        {
            // The search starts at the next column along the current row and takes the first
            // textual cell whose trimmed text is 99; the move then goes through To.
            var cell = Table.GetCellsRange(X + 1, Y, Table.ColumnCount - X - 2, 0).FirstOrDefault(c => c.IsTextual && c.TextContent.Text?.Trim() == "99");
            if (cell == null) throw new InvalidOperationException($"99 cell not found to the right from {X}, {Y} ({Cell})");

            To(cell);
            return this;
        }

        public StatsTableCursor DownTo99()
        {
            // This is the same search as RightTo99, but it runs down the current column starting
            // at the next row.
            var cell = Table.GetCellsRange(X, Y + 1, 0, Table.RowCount - Y - 2).FirstOrDefault(c => c.IsTextual && c.TextContent.Text?.Trim() == "99");
            if (cell == null) throw new InvalidOperationException($"99 cell not found to the down to {X}, {Y} ({Cell})");

            To(cell);
            return this;
        }

        public IEnumerable<StatsTableCell> GetCellsRange(int dx, int dy)
        {
            // Unlike the other range reads, these results are ordered with StatsTableCellComparer.
            return Table.GetCellsRange(X, Y, dx, dy).OrderBy(item => item, new StatsTableCellComparer());
        }

        public IEnumerable<StatsTableCell> GetLeftCells()
        {
            // Returns the cells of the current row from column 0 to the cursor, nearest column
            // first, so a caller that takes the first match gets the closest label.
            return Table.GetCellsRange(0, Y, X, 0).OrderByDescending(c => c.Column);
        }

        public StatsTableCell GetCell(int dx, int dy)
        {
            // The offsets are relative to the cursor; this returns whatever Table.GetCell gives
            // for a missing cell and never moves the cursor.
            return Table.GetCell(X + dx, Y + dy);
        }

        public StatsTableCursor ToColumnStart()
        {
            // This goes through To(x, y), so it throws if row 0 has no cell in this column.
            To(X, 0);
            return this;
        }

        public StatsTableCursor ToRowStart()
        {
            To(0, Y);
            return this;
        }

        public StatsTableCursor ToLocalColumnStart()
        {
            StatsTableCell prevCell = null;
            // Walks upward from the row above, and the first textual cell becomes current. For
            // example, at row 5 with text only at row 2, the cursor lands on row 2.
            for (int y = Y - 1; y >= 0; y--)
            {
                prevCell = Table.GetCell(X, y);
                if (prevCell != null && prevCell.IsTextual)
                {
                    To(prevCell);
                    return this;
                }
            }

            // If no textual cell lies above, prevCell holds the row 0 cell from the last
            // iteration; at row 0 the loop does not run, so GetCell(X, 0) is used. If that is
            // null, To throws ArgumentNullException.
            To(prevCell ?? Table.GetCell(X, 0));
            return this;
        }

        /// <summary>
        ///     Ищет первый вектор вверх равный rowName
        /// </summary>
        public StatsTableCursor ToRowUp(string rowName)
        {
            StatsTableCell cellUp = null;
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = Y - 1; i >= 0; i--)
            {
                // A row qualifies only if it has a cell in the cursor's column. It matches when
                // any cell that GetCellsRange returns from column 0 to the cursor's column has
                // text equal to rowName. The cursor then lands in its own column of that row.
                cellUp = Table.GetCell(X, i);
                if (cellUp != null)
                {
                    var found = Table.GetCellsRange(0, i, X, 0).Any(item => CompareCellText(rowName, item.TextContent?.Text));
                    if (found)
                    {
                        To(cellUp);
                        return this;
                    }
                }
            }

            throw new InvalidOperationException($"Can't find row with title {rowName} upper then {Y}");
        }

        /// <summary>
        ///     Ищет первый вектор вниз равный rowName
        /// </summary>
        public StatsTableCursor ToRowDown(string rowName)
        {
            StatsTableCell cellUp = null;
            // Uses the same rule as ToRowUp, scanning downward; the sort does not affect whether
            // Any finds a match.
            for (int y = Y + 1; y < Table.RowCount; y++)
            {
                cellUp = Table.GetCell(X, y);
                if (cellUp != null)
                {
                    var found = Table.GetCellsRange(0, y, X, 0).OrderBy(item => item, new StatsTableCellComparer()).
                        Any(item => CompareCellText(rowName, item.TextContent?.Text));
                    if (found)
                    {
                        To(cellUp);
                        return this;
                    }
                }
            }

            throw new InvalidOperationException($"Can't find row with title {rowName} down to {Y}");
        }

        /// <summary>
        ///     Ищет первый вектор вправо равный columnName
        /// </summary>
        public StatsTableCursor ToColumnRight(string columnName)
        {
            StatsTableCell cellLeft = null;
            // A column to the right qualifies when it has a cell in the current row and a cell
            // above, from row 0 down to Y, whose text equals columnName. The cursor stays in its
            // row.
            for (int x = X + 1; x < Table.ColumnCount; x++)
            {
                cellLeft = Table.GetCell(x, Y);
                if (cellLeft != null)
                {
                    var found = Table.GetCellsRange(x, 0, 0, Y).OrderBy(item => item, new StatsTableCellComparer()).
                        Any(item => CompareCellText(columnName, item.TextContent?.Text));
                    if (found)
                    {
                        To(cellLeft);
                        return this;
                    }
                }
            }

            throw new InvalidOperationException($"Can't find row with title {columnName} righter then {Cell}");
        }

        public Filter RetrieveStatOrThrow()
        {
            // Requires a current cell with a filter id; the error message gives the cell's column
            // and row names.
            if (Cell?.ContentFilterId == null) throw new InvalidOperationException($"No filter in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
            return Cell.ContentFilterId.Value.GetFilter();
        }

        public ExpressionStat RetrieveExpressionStatOrThrow()
        {
            // Makes the same check for an expression stat id, which is then resolved as an
            // ExpressionStat through GetEntityOrThrow.
            if (Cell?.ContentExpressionStatId == null) throw new InvalidOperationException($"No expression stat in cell ({Cell}) [{Table.GetColumnName(Cell)}] [{Table.GetRowName(Cell)}]");
            return Cell.ContentExpressionStatId.Value.GetEntityOrThrow<ExpressionStat>();
        }
    }
}
