/*
 * Carries copied cells, whether they are being cut rather than copied, the table they came from,
 * and the column and row in that table where the copied block started.
 */
using System.Collections.Generic;

namespace ZenreVex.PopupHudEditor
{
    public class CopyStatsTableCellsData
    {
        public List<Model.StatsTableCell> Cells;
        public bool ToCut;
        public StatsTableViewModel ParentTable;
        public int InitialColumnInParentTable;
        public int InitialRowInParentTable;

        public CopyStatsTableCellsData(List<Model.StatsTableCell> cells, bool toCut, StatsTableViewModel parentTable, int initialColumn, int initialRow)
        {
            this.Cells = cells;
            this.ToCut = toCut;
            this.ParentTable = parentTable;
            this.InitialColumnInParentTable = initialColumn;
            this.InitialRowInParentTable = initialRow;
        }
    }
}
