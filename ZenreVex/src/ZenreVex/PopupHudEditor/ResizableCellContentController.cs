/*
 * Handles resizing of cell content inside a stats table by dragging. OnDragStarted records the
 * table bounds of the parent cell. OnDragDelta highlights the cells covered by the resizing
 * container. OnDragCompleted unmerges the old span and merges the covered cells, moving the
 * content to the top-left one. The container bounds are relative to the original cell, so every
 * comparison first shifts them by the recorded cell origin; OnDragStarted must therefore run
 * before the other two.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo;
using System;
using ZenreVex.Model;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class ResizableCellContentController : IDragObserver
    {
        /// <summary>
        /// Cells lit by the previous delta, kept so that cells that drop out of the area can be
        /// switched off and all of them cleared when the drag ends.
        /// </summary>
        private List<StatsTableCellViewModel> _cellsBeingHighlighted = new List<StatsTableCellViewModel>();

        public IResizableCellContent CellContent { get; set; }

        public ResizableCellContentController(IResizableCellContent cellContent)
        {
            CellContent = cellContent;
        }

        public void OnDragCompleted()
        {
            _cellsBeingHighlighted.ForEach(c => c.IsHighLighted = false);

            // The table is only restructured when the container differs from the cell by at least
            // 12.5 in width or 9.5 in height. Smaller drags end with just the highlights cleared.
            if (Math.Abs(CellContent.ResizingContainerBounds.Width - ParentCell.ActualWidth) >= 12.5 ||
                Math.Abs(CellContent.ResizingContainerBounds.Height - ParentCell.ActualHeight) >= 9.5)
            {
                double cellOriginalWidth  = ParentTable.GetColumnActualWidth(ParentCell.Column);
                double cellOriginalHeight = ParentTable.GetRowActualHeight(ParentCell.Row);

                // Sizes are reset to the plain column width and row height, for the owner and for
                // every cell released by UnmergeCells, before new merging is computed.
                ParentCell.ActualWidth  = cellOriginalWidth;
                ParentCell.ActualHeight = cellOriginalHeight;

                var cellsToMerge = ParentTable.UnmergeCells(ParentCell);
                cellsToMerge.ForEach(c =>
                    {
                        c.ActualWidth  = ParentTable.GetColumnActualWidth(c.Column);
                        c.ActualHeight = ParentTable.GetRowActualHeight(c.Row);
                    });
                // Here the source cell is included, so it can stay part of the new span.
                var mergingCells = GetCellsIntersectingWith(true);
                if (mergingCells.Count > 0)
                {
                    // The new owner is the cell with the smallest Column + Row. For example, among
                    // (2,1), (3,1) and (2,2) the sums are 3, 4 and 4, so (2,1) is picked.
                    StatsTableCellViewModel parentCell = mergingCells.FirstWithMinValue(c => c.Column + c.Row);
                    if (CellContent.ParentCell != parentCell)
                    {
                        // When the owner changes, the old cell receives a fresh empty text content
                        // and the dragged content is placed in the new owner.
                        CellContent.ParentCell.SetContent(new TextCellContentViewModel(new Model.TextCellContent(), CellContent.ParentCell.UndoRedoManager, CellContent, true));
                        parentCell.SetContent(CellContent as ViewModelBase);
                    }

                    ParentTable.MergeCells(mergingCells);
                    CellContent.SetParentCell(parentCell);

                    parentCell.SetPadding(new Thickness(1));

                    ((PostflopDiagramCellContentViewModel)CellContent).ContainerMargin = new Thickness();
                }
            }
        }

        private Rect _cellOriginalBounds;
        public void OnDragStarted()
        {
            // Captured once per drag; both the highlight rectangle and the intersection test shift
            // by this origin.
            _cellOriginalBounds = ParentTable.GetCellBounds(ParentCell);
        }    

        public void OnDragDelta()
        {
            List<StatsTableCellViewModel> cellBeingHighlighted = GetCellsIntersectingWith(false);

            Rect diagramBounds = CellContent.ResizingContainerBounds.GetModel().Shift(_cellOriginalBounds.X, _cellOriginalBounds.Y);
            // The highlight rectangle only follows the container while it lies within the original
            // cell. Once the container extends past it, the last in-bounds rectangle stays.
            if (diagramBounds.IsCoveredBy(_cellOriginalBounds))
            {
                CellContent.HighlightingRectBounds = new RectViewModel(diagramBounds.Shift(-_cellOriginalBounds.X, -_cellOriginalBounds.Y));
            }

            // Cells lit last time but not now are switched off before the new set is switched on.
            _cellsBeingHighlighted.Where(c => !cellBeingHighlighted.Contains(c)).ForEach(c => c.IsHighLighted = false);
            cellBeingHighlighted.ForEach(c => c.IsHighLighted = true);

            _cellsBeingHighlighted = cellBeingHighlighted;
        }

        /// <summary>
        /// A cell counts only if its centre lies inside the shifted container. For example, a
        /// 40-wide cell starting at x=100 has its centre at 120, so the container must reach past
        /// 120 to include it. The source cell is skipped unless the flag is true, so it is never
        /// highlighted during deltas.
        /// </summary>
        private List<StatsTableCellViewModel> GetCellsIntersectingWith(bool includeCellFromWhichDiagramCame)
        {
            List<StatsTableCellViewModel> cellsIntersectingWithDiagram = new List<StatsTableCellViewModel>();

            Rect diagramBounds = CellContent.ResizingContainerBounds.GetModel().Shift(_cellOriginalBounds.X, _cellOriginalBounds.Y);
            
            IEnumerable<StatsTableCellViewModel> cells = ParentTable.GetCellsIntersectingWith(diagramBounds);
            foreach (StatsTableCellViewModel cell in cells)
            {
                if (cell == ParentCell && !includeCellFromWhichDiagramCame)
                {
                    continue;
                }

                Rect cellBounds = ParentTable.GetCellBounds(cell);
                if (diagramBounds.Contains(cellBounds.Center()))
                {
                    cellsIntersectingWithDiagram.Add(cell);
                }
            }

            return cellsIntersectingWithDiagram;
        }
        
        private StatsTableViewModel ParentTable => CellContent.ParentCell.ParentTable;

        private StatsTableCellViewModel ParentCell => CellContent.ParentCell;
    }
}
