/*
 * Reports the in-hand player's effective stack measured against the hero, in big blinds, as a
 * stack-size stat. GetValue reads the figure, and GetStatValueString substitutes a placeholder
 * before the base formatting runs.
 */
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    public class EffStacksizeVsHeroViewLogical: StacksizeViewLogical
    {
        public EffStacksizeVsHeroViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data, ViewState context) : base(statCellContent, data, context)
        {
        }

        public override double? GetValue(StatisticsViewData data, ViewState context)
        {
            return data.PlayerInHand?.EffStacksizeVsHero;
        }

        public override string GetStatValueString(StatisticsViewData data, ViewState context)
        {
            // Shows "--" when there is no player, the figure has no value, or the player is the
            // hero, so the hero's own cell never shows a number.
            if (data.PlayerInHand == null || !data.PlayerInHand.EffStacksizeVsHero.HasValue || data.PlayerInHand.IsHero)
            {
                return "--";
            }

            return base.GetStatValueString(data, context);
        }

        public override string StatName => "Effective stack size vs. Hero's stack in big blinds";
    }
}
