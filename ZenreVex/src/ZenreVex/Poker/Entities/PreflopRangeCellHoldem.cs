/*
 * Describes one cell of the 13×13 holdem preflop grid, given by a byte index. The constructor
 * computes the row, column, hand kind, combination weight and possible hands once, and they stay
 * read-only afterwards. Cell n lies at row n / 13 and column n % 13. Diagonal cells are pairs,
 * cells above the diagonal are suited, and cells below it are offsuit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataView;

namespace ZenreVex.Poker.Entities
{
    public class PreflopRangeCellHoldem
    {
        private readonly byte _cellNmb;
        private readonly bool _isPair;
        private readonly int _row;
        private readonly int _column;
        private readonly bool _isSuit;
        private readonly bool _isOffsuit;
        private readonly int _weight;
        private readonly List<string> _possibleHands;

        public byte CellNmb => _cellNmb;

        public PreflopRangeCellHoldem(int cellNmb)
            : this((byte)cellNmb)
        {
        }

        public PreflopRangeCellHoldem(byte cellNmb)
        {
            // Cell numbers from Constants.CellsInHoldemPreflopRange upward are rejected. A byte
            // cannot be negative, so no lower-bound check is needed.
            if (cellNmb >= Constants.CellsInHoldemPreflopRange)
                throw new ArgumentException(string.Format("Preflop range holdem cell number {0} is out of range", cellNmb));

            _cellNmb = cellNmb;
            // For example, cell 27 gives row 2 and column 1. Since the column is less than the
            // row, the cell is offsuit.
            _row = cellNmb / 13;
            _column = cellNmb % 13;

            _isPair = Row == Column;
            _isSuit = Column > Row;
            _isOffsuit = Column < Row;

            // Weight is the number of card combinations in the cell: 4 for suited, 12 for offsuit
            // and 6 for a pair.
            _weight = IsSuit ? 4 : IsOffsuit ? 12 : 6;
            // The helper's result is copied into a list, so PossibleHands keeps the same contents
            // for the whole life of the cell.
            _possibleHands = PreflopRangeHelper.GetPossibleStartingHands(cellNmb).ToList();
        }

        public bool IsPair => _isPair;

        public int Row => _row;

        public int Column => _column;

        public bool IsSuit => _isSuit;

        public bool IsOffsuit => _isOffsuit;

        public int Weight => _weight;

        public List<string> PossibleHands => _possibleHands;

        public override string ToString()
        {
            return PreflopDiagramHelper.ToPreflopCellAbbr(_cellNmb);
        }
    }
}
