using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A grid of MaxColumns by MaxRows cells for picking a table size: hovering a cell marks the
    /// size from the top-left corner to it, clicking it selects that size.
    /// </summary>
    public class TableSizeSelectionGridViewModel : ObservableObject
    {
        private TableSize hoveredTableSize;

        public event EventHandler<TableSizeEventArgs> UserSelectedTableSize = (s, a) => { };

        public TableSizeSelectionGridViewModel(int maxColumns, int maxRows)
        {
            MaxColumns = maxColumns;
            MaxRows = maxRows;
            // Row by row, so a uniform grid of MaxColumns columns lays the cells out in place.
            Cells = Enumerable.Range(1, maxRows)
                .SelectMany(row => Enumerable.Range(1, maxColumns).Select(column => new TableSize(column, row)))
                .ToList();
            HoverTableSizeCommand = new RelayCommand<TableSize>(size => HoveredTableSize = size);
            SelectTableSizeCommand = new RelayCommand<TableSize>(SelectTableSize);
        }

        public int MaxColumns { get; }

        public int MaxRows { get; }

        public List<TableSize> Cells { get; }

        public TableSize HoveredTableSize
        {
            get => hoveredTableSize;
            set
            {
                hoveredTableSize = value;
                RaisePropertyChanged(nameof(HoveredTableSize));
            }
        }

        public RelayCommand<TableSize> HoverTableSizeCommand { get; }

        public RelayCommand<TableSize> SelectTableSizeCommand { get; }

        public void SelectTableSize(TableSize size)
        {
            if (size == null)
                return;

            HoveredTableSize = null;
            UserSelectedTableSize(this, new TableSizeEventArgs { TableSize = size });
        }
    }
}
