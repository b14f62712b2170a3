/*
 * Supplies the drag payload for a stats table with no cells, sized from the first entry in the
 * remembered table sizes. When that list is empty the table gets 16 columns and 12 rows.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddStatsTableButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            TableSize size = ConfigPopupHudEditor.Instance.LastAddedTableSizes.FirstOrDefault() ??
                          new TableSize(16, 12);

            return new StatsTablePageItemViewModel(
                new StatPageItem(),
                new StatsTableViewModel(
                    new StatsTable(size.Columns, size.Rows, Array.Empty<StatsTableCell>()),
                    UndoRedoManager), UndoRedoManager);
        }

        public AddStatsTableButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) : 
            base(getUndoRedoManager)
        { }
    }
}
