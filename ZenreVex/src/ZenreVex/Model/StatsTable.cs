/*
 * Models a grid of stat cells as a flat list, where each cell carries its column, row and span.
 * The constructor and AddRows fill positions with empty text cells. ReplaceCell swaps a cell in
 * and removes the cells a spanning cell covers. Lookups search the list by coordinates, and the
 * sorted views use StatsTableCellComparer. The import, display-filter and required-stat queries
 * gather results from every cell.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model.Helpers;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class StatsTableCellOptions
	{
		/// <summary>
		///   0 if this option not set.
		/// </summary>
		[ProtoMember (1)]
		public int OnHoverContentId;

		[ProtoMember (2)]
		public List<ColorRange> ColorRanges = new List<ColorRange> ();

		[ProtoMember (3)]
		public int StatDependancyId;
	}

	[ProtoContract]
	public class StatsTable : ProtoObject, IHasFiltersToImport, IHasDisplayFilters,
		IHasRequiredStatsToImport
	{
		[ProtoMember (1)]
		public int RowCount;

		[ProtoMember (2)]
		public int ColumnCount;

		[ProtoMember (3)]
		public List<StatsTableCell> Cells = new List<StatsTableCell> ();

		[ProtoMember (4)]
		public bool DisplayAsTableInHud;

		[ProtoMember (5)]
		public bool ShowOnHero;

		/// <summary>
		/// This is false for an empty table.
		/// </summary>
		public bool HasCellToShowIfStatisticsProhibited =>
			Cells.Any (h => h.ShouldBeShownIfStatisticsProhibited);

		public StatsTable ()
		{
		}

		public StatsTable (int columns,
			int rows, params StatsTableCell[] cells)
		{
			ColumnCount = columns;
			RowCount = rows;

			// The grid fills column by column: 2 columns and 3 rows give
			// (0,0),(0,1),(0,2),(1,0),(1,1),(1,2). If any cells are passed in, they replace this
			// generated list, while RowCount and ColumnCount keep the given values.
			for (var j = 0; j < columns; j++)
			{
				for (var i = 0; i < rows; i++)
				{
					Cells.Add (new StatsTableCell
					{
						Column = j, Row = i, Content = new TextCellContent ()
					});
				}
			}

			if (cells.Length > 0)
				Cells = cells.ToList ();
		}

		public void AddRows (int count)
		{
			for (var j = 0; j < ColumnCount; j++)
			{
				// New rows start at the current RowCount, so with RowCount 3 and count 2 each
				// column gets rows 3 and 4. RowCount is updated only after the loops because the
				// loop bounds read it.
				for (var i = RowCount; i < count + RowCount; i++)
				{
					Cells.Add (new StatsTableCell
					{
						Column = j, Row = i, Content = new TextCellContent ()
					});
				}
			}

			RowCount += count;
		}

		public IEnumerable<StatsTableCell> TextCells => Cells.Where (
			h => h.TextContent != null && !string.IsNullOrEmpty (h.TextContent.Text));

		public IEnumerable<StatsTableCell> TextCellsSorted
		{
			get
			{
				return
					TextCells.OrderBy (h => h, new StatsTableCellComparer ());
			}
		}

		public IEnumerable<StatsTableCell> CellsSorted
		{
			get { return Cells.OrderBy (h => h, new StatsTableCellComparer ()); }
		}

		public StatsTableCell GetCell (int column, int row)
		{
			return Cells.FirstOrDefault (h => h.Column == column && h.Row == row);
		}

		/// <summary>
		/// Both bounds are inclusive, so x=1 with dx=2 takes columns 1, 2 and 3.
		/// </summary>
		public IEnumerable<StatsTableCell> GetCellsRange (int x, int y, int dx, int dy)
		{
			return
				Cells.Where (
					h =>
						x <= h.Column && h.Column <= x + dx
							&& y <= h.Row && h.Row <= y + dy)
					.OrderBy (h => h, new StatsTableCellComparer ());
		}

		/// <summary>
		/// Nothing changes when no existing cell has the same column and row. If the new cell spans
		/// more than one row or column, every other cell that intersects it is removed. The check
		/// compares by reference, so the new cell itself stays.
		/// </summary>
		public void ReplaceCell (StatsTableCell cell)
		{
			int index = Cells.FindIndex (h => h.Column == cell.Column && h.Row == cell.Row);

			if (index >= 0)
			{
				Cells[index] = cell;

				if (cell.ColumnSpan > 1 || cell.RowSpan > 1)
					Cells.RemoveAll (h => (object) h != cell && h.Intersects (cell));
			}
		}

		public IEnumerable<int> GetFiltersToImport (HashSet<int> importedItemdsIds)
		{
			// Distinct removes ids that several cells report.
			return
				Cells.SelectMany (h => h.GetFiltersToImport (importedItemdsIds)).Distinct ();
		}

		public override string ToString ()
		{
			return "StatsTable {" + ColumnCount + "," + RowCount + "}";
		}
		

		/// <summary>
		/// Searches the cell's column from row 0 through the cell's own row. It takes the first
		/// textual cell, in comparer order, whose text is not blank and not "99", and replaces line
		/// breaks with spaces. It returns null when no cell qualifies.
		/// </summary>
		public string GetColumnName (StatsTableCell cell) =>
			GetCellsRange (cell.Column, 0, 0, cell.Row)
				.OrderBy (c => c, new StatsTableCellComparer ())
				.FirstOrDefault (c => c.IsTextual && !string.IsNullOrWhiteSpace (c.TextContent?.Text) && c.TextContent?.Text !="99")?
				.TextContent?.Text?.Replace ("\n", " ");

		/// <summary>
		/// Works like GetColumnName but along the cell's row, covering columns 0 through the cell's
		/// own column.
		/// </summary>
		public string GetRowName (StatsTableCell cell) =>
			GetCellsRange (0, cell.Row, cell.Column, 0)
				.OrderBy (c => c, new StatsTableCellComparer ())
				.FirstOrDefault (c => c.IsTextual && !string.IsNullOrWhiteSpace (c.TextContent?.Text) && c.TextContent?.Text != "99")?
				.TextContent?.Text?.Replace ("\n", " ");

		/// <summary>
		/// Unlike GetFiltersToImport, these ids are not deduplicated.
		/// </summary>
		public IEnumerable<int> GetDisplayFiltersIds () =>
			Cells.SelectMany (h => h.GetDisplayFiltersIds());

		public IEnumerable<RequiredStats> GetRequiredStatsToImport () =>
			Cells.SelectMany (h => h.GetRequiredStatsToImport ());
	}
}
