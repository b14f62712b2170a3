using ZenreVex.Common;

namespace ZenreVex.Hud
{
    /// <summary>
    /// How a stat value is written in a panel built in code: its fonts, and when its sample size is
    /// shown and its value dimmed (the same rules as the HUD's stat cells).
    /// </summary>
    public class StatViewContext
    {
        public readonly FontOptions TextFont;
        public readonly FontOptions StatFont;
        public readonly FontOptions OpportunitiesFont;
        public readonly bool IsOpportunitiesInScopes;
        public readonly int MaxOppsToEnableStatOpacity;
        public readonly double StatOpacityInCaseOfSmallSample;

        /// <summary>
        /// The sample size is shown up to this many opportunities; 0 hides it.
        /// </summary>
        public readonly int MaxOppsToShowOpps;

        public StatViewContext(FontOptions textFont, FontOptions statFont, FontOptions opportunitiesFont, bool isOpportunitiesInScopes,
            int maxOppsToEnableStatOpacity, double statOpacityInCaseOfSmallSample, int maxOppsToShowOpps)
        {
            TextFont = textFont;
            StatFont = statFont;
            OpportunitiesFont = opportunitiesFont;
            IsOpportunitiesInScopes = isOpportunitiesInScopes;
            MaxOppsToEnableStatOpacity = maxOppsToEnableStatOpacity;
            StatOpacityInCaseOfSmallSample = statOpacityInCaseOfSmallSample;
            MaxOppsToShowOpps = maxOppsToShowOpps;
        }
    }
}
