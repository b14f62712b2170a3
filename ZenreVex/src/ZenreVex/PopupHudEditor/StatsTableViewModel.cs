using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A stats table in the editor: the grid of its cells, which of them are selected, the sizes of
    /// its columns and rows (the widest and tallest single cell of each), merging and unmerging of
    /// cells, and copy, cut, paste and clear of the selected cells. Every change can be undone.
    /// </summary>
    public class StatsTableViewModel : ViewModelBase<StatsTable>
    {
        public UndoRedoManager UndoRedoManager;

        private int columnsCount;
        private int rowsCount;

        public StatsTableViewModel(StatsTable model, UndoRedoManager undoRedoManager, object parent = null) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            CopyCommand = new RelayCommand(() => CopySelection(false), () => SelectedCells.Count > 0);
            CutCommand = new RelayCommand(() => CopySelection(true), () => SelectedCells.Count > 0);
            PasteCommand = new RelayCommand(PasteExecute, () => Buffer.HasData<CopyStatsTableCellsData>() && GetPasteTarget() != null);
            ClearCommand = new RelayCommand(ClearExecute, () => SelectedCells.Count > 0);
            SetModel(model);
        }

        public ObservableCollection<StatsTableCellViewModel> Cells { get; } = new ObservableCollection<StatsTableCellViewModel>();

        public List<StatsTableCellViewModel> SelectedCells { get; } = new List<StatsTableCellViewModel>();

        public int ColumnsCount
        {
            get => columnsCount;
            set { columnsCount = value; RaisePropertyChanged(); }
        }

        public int RowsCount
        {
            get => rowsCount;
            set { rowsCount = value; RaisePropertyChanged(); }
        }

        public bool DisplayAsTableInHud { get; set; }

        public bool ShowOnHero { get; set; }

        public double ActualWidth => GetColumnsActualWidth(0, ColumnsCount);

        public double ActualHeight => GetRowsActualHeight(0, RowsCount);

        public ICommand CopyCommand { get; }

        public ICommand CutCommand { get; }

        public ICommand PasteCommand { get; }

        public ICommand ClearCommand { get; }

        #region Model

        public override void SetModel(StatsTable model)
        {
            Model = model;
            ColumnsCount = model.ColumnCount;
            RowsCount = model.RowCount;
            DisplayAsTableInHud = model.DisplayAsTableInHud;
            ShowOnHero = model.ShowOnHero;

            SelectedCells.Clear();
            Cells.Clear();
            foreach (var cell in model.Cells)
                Attach(new StatsTableCellViewModel(this, cell, UndoRedoManager));
        }

        public override StatsTable GetModel(StatsTable model)
        {
            model.ColumnCount = ColumnsCount;
            model.RowCount = RowsCount;
            model.DisplayAsTableInHud = DisplayAsTableInHud;
            model.ShowOnHero = ShowOnHero;
            model.Cells = Cells.Select(cell => cell.GetModel()).ToList();
            return model;
        }

        #endregion

        #region Cells

        private void Attach(StatsTableCellViewModel cell)
        {
            cell.ParentTable = this;
            cell.Selected += OnCellSelected;
            cell.Unselected += OnCellUnselected;
            Cells.Add(cell);
            if (cell.IsSelected)
                SelectedCells.AddIfNotContains(cell);
        }

        private void Detach(StatsTableCellViewModel cell)
        {
            cell.Selected -= OnCellSelected;
            cell.Unselected -= OnCellUnselected;
            Cells.Remove(cell);
            SelectedCells.Remove(cell);
        }

        private void OnCellSelected(StatsTableCellViewModel cell) => SelectedCells.AddIfNotContains(cell);

        private void OnCellUnselected(StatsTableCellViewModel cell) => SelectedCells.Remove(cell);

        public void AddCell(StatsTableCellViewModel cell)
        {
            UndoRedoManager.Push<StatsTableCellViewModel>(RemoveCell, cell, nameof(AddCell));
            Attach(cell);
        }

        public void RemoveCell(StatsTableCellViewModel cell)
        {
            UndoRedoManager.Push<StatsTableCellViewModel>(AddCell, cell, nameof(RemoveCell));
            Detach(cell);
        }

        public StatsTableCellViewModel GetCell(int column, int row)
        {
            return Cells.FirstOrDefault(cell => cell.Intersects(column, row));
        }

        private StatsTableCellViewModel CreateEmptyCell(int column, int row)
        {
            return new StatsTableCellViewModel(this, new StatsTableCell { Column = column, Row = row, Content = new TextCellContent() }, UndoRedoManager);
        }

        /// <summary>
        /// Puts the cell in the place of the one at its column and row; the cells its spans now
        /// cover go.
        /// </summary>
        public void ReplaceCell(StatsTableCellViewModel cell)
        {
            using (new UndoTransaction(UndoRedoManager, nameof(ReplaceCell)))
            {
                foreach (var covered in Cells.Where(x => x != cell && x.Intersects(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan)).ToList())
                    RemoveCell(covered);

                if (!Cells.Contains(cell))
                    AddCell(cell);
            }
        }

        /// <summary>
        /// Inserts an empty row before the given one; a merged cell crossing it grows by a row.
        /// </summary>
        public void AddRow(int row)
        {
            using (new UndoTransaction(UndoRedoManager, nameof(AddRow)))
            {
                foreach (var cell in Cells.ToList())
                {
                    if (cell.Row >= row)
                        MoveCell(cell, cell.Column, cell.Row + 1);
                    else if (cell.Row + cell.RowSpan > row)
                        cell.IncrementRowSpan(1);
                }

                SetRowsCount(RowsCount + 1);
                for (var column = 0; column < ColumnsCount; column++)
                {
                    if (GetCell(column, row) == null)
                        AddCell(CreateEmptyCell(column, row));
                }
            }
        }

        private void MoveCell(StatsTableCellViewModel cell, int column, int row)
        {
            var oldColumn = cell.Column;
            var oldRow = cell.Row;
            UndoRedoManager.Push<StatsTableCellViewModel>(x => MoveCell(x, oldColumn, oldRow), cell, nameof(MoveCell));
            cell.Column = column;
            cell.Row = row;
        }

        private void SetRowsCount(int count)
        {
            var oldCount = RowsCount;
            UndoRedoManager.Push<int>(SetRowsCount, oldCount, nameof(SetRowsCount));
            RowsCount = count;
        }

        public void UnhighlightAllCells()
        {
            Cells.ForEach(cell => cell.IsHighLighted = false);
        }

        /// <summary>
        /// Borders the selected cells as one block: which edges of each cell are drawn follows the
        /// border type and the cell's neighbours among the selected ones.
        /// </summary>
        public void SetBorderToSelectedCells(BorderOptions customBorderOptions, Template<BorderOptions> template)
        {
            var options = customBorderOptions ?? template.Value;
            foreach (var cell in SelectedCells)
                cell.SetBorder(StatsTableBorderHelper.GetBorderThickness(cell, SelectedCells, options), customBorderOptions, template);
        }

        #endregion

        #region Merge

        /// <summary>
        /// The top-left cell of the given ones takes the whole area they cover; the others go.
        /// </summary>
        public void MergeCells(IEnumerable<StatsTableCellViewModel> cellsToMerge)
        {
            var cells = cellsToMerge.ToList();
            if (cells.Count < 2)
                return;

            var owner = cells.FirstWithMinValue(cell => cell.Column + cell.Row);
            var maxColumn = cells.Max(cell => cell.Column + cell.ColumnSpan);
            var maxRow = cells.Max(cell => cell.Row + cell.RowSpan);

            using (new UndoTransaction(UndoRedoManager, nameof(MergeCells)))
            {
                foreach (var cell in cells.Where(cell => cell != owner))
                    RemoveCell(cell);

                owner.SetColumnSpan(maxColumn - owner.Column);
                owner.SetRownSpan(maxRow - owner.Row);
                owner.SetActualSizeToDefault();
            }
        }

        /// <summary>
        /// Splits a merged cell back into single cells: it keeps its first column and row, and the
        /// rest of its area gets new empty cells, which are returned.
        /// </summary>
        public List<StatsTableCellViewModel> UnmergeCells(StatsTableCellViewModel mergedCell)
        {
            var created = new List<StatsTableCellViewModel>();
            if (mergedCell.ColumnSpan == 1 && mergedCell.RowSpan == 1)
                return created;

            using (new UndoTransaction(UndoRedoManager, nameof(UnmergeCells)))
            {
                var columnSpan = mergedCell.ColumnSpan;
                var rowSpan = mergedCell.RowSpan;
                mergedCell.SetColumnSpan(1);
                mergedCell.SetRownSpan(1);

                for (var column = mergedCell.Column; column < mergedCell.Column + columnSpan; column++)
                {
                    for (var row = mergedCell.Row; row < mergedCell.Row + rowSpan; row++)
                    {
                        if (column == mergedCell.Column && row == mergedCell.Row)
                            continue;

                        var cell = CreateEmptyCell(column, row);
                        AddCell(cell);
                        created.Add(cell);
                    }
                }
            }

            return created;
        }

        #endregion

        #region Sizes

        /// <summary>
        /// The widest of the single-column cells of the column, at least the least content width.
        /// </summary>
        public double GetColumnActualWidth(int column)
        {
            return Math.Max(StatsTableCellViewModel.MinContentWidth,
                Cells.Where(cell => cell.Column == column && cell.ColumnSpan == 1).Select(cell => cell.MinWidth).DefaultIfEmpty(0).Max());
        }

        public double GetRowActualHeight(int row)
        {
            return Math.Max(StatsTableCellViewModel.MinContentHeight,
                Cells.Where(cell => cell.Row == row && cell.RowSpan == 1).Select(cell => cell.MinHeight).DefaultIfEmpty(0).Max());
        }

        public double GetColumnsActualWidth(int column, int columnSpan)
        {
            return Enumerable.Range(column, Math.Max(0, columnSpan)).Sum(GetColumnActualWidth);
        }

        public double GetRowsActualHeight(int row, int rowSpan)
        {
            return Enumerable.Range(row, Math.Max(0, rowSpan)).Sum(GetRowActualHeight);
        }

        /// <summary>
        /// The cell's place in the table, from the table's top-left corner.
        /// </summary>
        public Rect GetCellBounds(StatsTableCellViewModel cell)
        {
            return new Rect(GetColumnsActualWidth(0, cell.Column), GetRowsActualHeight(0, cell.Row),
                GetColumnsActualWidth(cell.Column, cell.ColumnSpan), GetRowsActualHeight(cell.Row, cell.RowSpan));
        }

        /// <summary>
        /// The cells sharing some area (more than an edge) with the given rectangle.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetCellsIntersectingWith(Rect bounds)
        {
            return Cells.Where(cell =>
            {
                var intersection = Rect.Intersect(GetCellBounds(cell), bounds);
                return !intersection.IsEmpty && intersection.Width > 0 && intersection.Height > 0;
            }).ToList();
        }

        #endregion

        #region Copy, cut, paste, clear

        private void CopySelection(bool toCut)
        {
            var cells = SelectedCells.ToList();
            Buffer.SetData(new CopyStatsTableCellsData(cells.Select(cell => cell.GetModel(cell.Model.CloneByProto()).CloneByProto()).ToList(),
                toCut, this, cells.Min(cell => cell.Column), cells.Min(cell => cell.Row)));
        }

        private StatsTableCellViewModel GetPasteTarget()
        {
            return Cells.FirstOrDefault(cell => cell.IsFocused) ?? SelectedCells.FirstOrDefault();
        }

        /// <summary>
        /// The copied cells go to the same places relative to the focused (or first selected) cell;
        /// what falls outside the table is left out. Cut cells are emptied in their table.
        /// </summary>
        private void PasteExecute()
        {
            var data = Buffer.GetData<CopyStatsTableCellsData>();
            var target = GetPasteTarget();

            using (new UndoTransaction(UndoRedoManager, nameof(PasteExecute)))
            {
                if (data.ToCut)
                {
                    foreach (var copied in data.Cells)
                        data.ParentTable.GetCell(copied.Column, copied.Row)?.SetTextContent(string.Empty);
                }

                foreach (var copied in data.Cells)
                {
                    var model = copied.CloneByProto();
                    model.Column = target.Column + copied.Column - data.InitialColumnInParentTable;
                    model.Row = target.Row + copied.Row - data.InitialRowInParentTable;
                    if (model.Column + model.ColumnSpan > ColumnsCount || model.Row + model.RowSpan > RowsCount)
                        continue;

                    ReplaceCell(new StatsTableCellViewModel(this, model, UndoRedoManager));
                }
            }

            if (data.ToCut)
                Buffer.SetData(null);
        }

        private void ClearExecute()
        {
            using (new UndoTransaction(UndoRedoManager, nameof(ClearExecute)))
            {
                foreach (var cell in SelectedCells.ToList())
                    cell.SetTextContent(string.Empty);
            }
        }

        #endregion
    }
}
