/*
 * Fluent builder for one HandStrengthCardCell: the hand-value setters write the flop, turn or
 * river hand mask, and the board setters write the matching board mask. Each returns the builder,
 * so several fields can be set on the same cell before Build.
 */
using h2ncoreNet;
using dalbeRel;

namespace ZenreVex.Model.Builders
{
    public class HandStrengthCardCellBuilder
    {
        public HandStrengthCardCell _cell = new HandStrengthCardCell();

        public HandStrengthCardCellBuilder FlopHand(RelevantHandValue value)
        {
            return SetHandValue(value, Streets.Flop);
        }

        public HandStrengthCardCellBuilder TurnHand(RelevantHandValue value)
        {
            return SetHandValue(value, Streets.Turn);
        }

        public HandStrengthCardCellBuilder RiverHand(RelevantHandValue value)
        {
            return SetHandValue(value, Streets.River);
        }

        /// <summary>
        /// Only Flop, Turn and River are matched; any other Streets value leaves the cell unchanged
        /// but still returns the builder. A repeated call for the same street replaces the earlier
        /// mask.
        /// </summary>
        public HandStrengthCardCellBuilder SetHandValue(RelevantHandValue relevantHandValue, Streets street)
        {
            if (street == Streets.Flop)
                _cell.FlopRelevantHandValueMask = relevantHandValue;
            else if (street == Streets.Turn)
                _cell.TurnRelevantHandValueMask = relevantHandValue;
            else if (street == Streets.River)
                _cell.RiverRelevantHandValueMask = relevantHandValue;

            return this;
        }

        /// <summary>
        /// Replaces any earlier flop board mask; Turn and River below work the same way for their
        /// own masks.
        /// </summary>
        public HandStrengthCardCellBuilder Flop(RelevantFlopType board)
        {
            _cell.FlopBoardMask = board;

            return this;
        }

        public HandStrengthCardCellBuilder Turn(RelevantTurnType board)
        {
            _cell.TurnBoardMask = board;

            return this;
        }

        public HandStrengthCardCellBuilder River(RelevantRiverType board)
        {
            _cell.RiverBoardMask = board;

            return this;
        }

        public HandStrengthCardCell Build() => _cell;
    }
}
