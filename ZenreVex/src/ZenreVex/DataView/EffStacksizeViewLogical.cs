/*
 * Supplies the value for a stat cell showing the in-hand player's effective stack in big blinds;
 * everything else comes from StacksizeViewLogical.
 */
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    public class EffStacksizeViewLogical: StacksizeViewLogical
    {
        public EffStacksizeViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, ViewState context) : base(statCellContent, data, context)
        {
        }

        public override double? GetValue(StatisticsViewData data, ViewState context)
        {
            // Yields null when no player is in hand.
            return data.PlayerInHand?.EffectiveStackSizeInBigBlinds;
        }

        public override string StatName => "Effective stack size in big blinds";
    }
}
