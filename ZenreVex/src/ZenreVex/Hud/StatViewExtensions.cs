using System.Windows.Controls;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    public static class StatViewExtensions
    {
        public static TextBlock ToStatTextBlock(this StatData statData, StatViewContext context)
        {
            return StatValueHelper.GetStatValue(statData.Cases, statData.Opportunities).ToStatTextBlock(context);
        }

        /// <summary>
        /// The value, dimmed when its sample is small, followed by the sample size while it is small
        /// enough; "--" when there is no value.
        /// </summary>
        public static TextBlock ToStatTextBlock(this StatValue statValue, StatViewContext context)
        {
            var textBlock = new TextBlock();
            if (statValue == null)
            {
                textBlock.Inlines.Add(new Run("--").WithFontOptions(context.StatFont, null, context.StatOpacityInCaseOfSmallSample));
                return textBlock;
            }

            double opacity = statValue.Opps < context.MaxOppsToEnableStatOpacity ? context.StatOpacityInCaseOfSmallSample : 1;
            textBlock.Inlines.Add(new Run(statValue.ValueString).WithFontOptions(context.StatFont, null, opacity));

            if (statValue.Opps <= context.MaxOppsToShowOpps)
            {
                string opps = context.IsOpportunitiesInScopes ? "(" + statValue.Opps + ")" : statValue.Opps.ToString();
                textBlock.Inlines.Add(new Run(opps).WithFontOptions(context.OpportunitiesFont, null, opacity));
            }

            return textBlock;
        }
    }
}
