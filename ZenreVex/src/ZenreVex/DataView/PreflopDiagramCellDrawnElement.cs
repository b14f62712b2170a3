/*
 * Plain holder for one drawn preflop diagram cell: the hand ids it covers, a three-state raise
 * flag and the cell number.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public class PreflopDiagramCellDrawnElement
    {
        public List<int> HandsIds;
        public bool? IsRaiseCell;
        public int CellNmb;

        public PreflopDiagramCellDrawnElement(List<int> handsIds, bool? isRaiseCell, int cellNmb)
        {
            HandsIds = handsIds;
            IsRaiseCell = isRaiseCell;
            CellNmb = cellNmb;
        }
    }
}
