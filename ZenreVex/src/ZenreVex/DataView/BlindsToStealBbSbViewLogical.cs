/*
 * Computes one combined percentage for the current hand's two blinds against a steal and shows it
 * as text. Update finds the small and big blind players, takes each one's statistics from data.Psd
 * when that blind is data.Player or from the shared cache otherwise, and reads the stat for the
 * cell's action type. It then combines the two percentages with the fold, call or raise formula.
 * The formulas use nullable arithmetic, so one missing stat gives a null result and the text stays
 * "--". GetRootView only reads the fields Update filled, so it shows the state from the last
 * Update call.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using Placeholders;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.DataView
{
    public partial class BlindsToStealBbSbViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Resolved once per instance and used only for blinds who are not data.Player.
        /// </summary>
        private readonly PsdCache psdCache = Workflow.GetOrThrow<PsdCache>();

        public FontOptions Font;
        public FontOptions VsHeroFont;
        public string StatValueString;
        public bool ShowOpportunities;
        public int Opportunities;
        public FontOptions OpportunitiesFontOptions;
        public bool ShowVsHeroStatValue;
        public bool SubstituteByVsHero;
        public bool ShowVsHeroOpportunities;
        public string StatValueStringVsHero;
        public int OpportunitiesVsHero;

        public BlindsToStealBbSbViewLogical(BlindsVsStealCellContent cellContent, StatisticsViewData data, ViewState context)
        {
            Update(cellContent, data, context);
        }

        public void Update(BlindsVsStealCellContent cellContent, StatisticsViewData data, ViewState context)
        {
            // Both blind lookups below go through CurrentHand, so a hand is required before
            // anything else runs.
            if (data.CurrentHand == null)
            {
                throw new System.InvalidOperationException("CurrentHand can't be null");
            }
            Font = (cellContent.FontOptions ?? FontOptions.Default).Clone();
            StatValueString = "--";
            // The null-conditional gives no value when no player holds that position, and the
            // whole calculation is then skipped.
            var sbPlayer = data.CurrentHand.GetPlayerByPosition(Positions.SB)?.Nickname.ToNicknameRoom(data.CurrentHand.Room);
            var bbPlayer = data.CurrentHand.GetPlayerByPosition(Positions.BB)?.Nickname.ToNicknameRoom(data.CurrentHand.Room);
            if (sbPlayer.HasValue && bbPlayer.HasValue)
            {
                // The viewing player's statistics are already in data.Psd, so the cache is queried
                // only for the other players.
                var sbpsd = Equals(sbPlayer.Value, data.Player) ? data.Psd : psdCache.GetPsd(sbPlayer.Value);
                var bbpsd = Equals(bbPlayer.Value, data.Player) ? data.Psd : psdCache.GetPsd(bbPlayer.Value);
                var sbStat = sbpsd.GetGameTypeData(data.GameTypeProfile.Id)?.GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealSbStat(cellContent.ActionType));
                var bbStat = bbpsd.GetGameTypeData(data.GameTypeProfile.Id)?.GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealBbStat(cellContent.ActionType));
                var sbGameTypeData = sbpsd.GetGameTypeData(data.GameTypeProfile.Id);
                var bbGameTypeData = bbpsd.GetGameTypeData(data.GameTypeProfile.Id);
                // Stays null for any action type other than Fold, Call or Raise, which leaves "--"
                // shown.
                var value = null as double?;
                if (cellContent.ActionType == ActionTypes.Fold)
                {
                    // Example: BB folds 60% and SB folds 50%, so 60 * 50 / 100 = 30% of steals
                    // take the blinds uncontested.
                    value = CalculateFold(bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                else if (cellContent.ActionType == ActionTypes.Call)
                {
                    // The call formula needs each blind's fold-to-steal-vs-BTN stat in addition to
                    // its call stat. Example: SB calls 20, SB folds 60, BB folds 50, BB calls 30,
                    // so (20 * (50 + 30) + 60 * 30) / 100 = 34.
                    value = CalculateCall(bbGameTypeData?.GetRequiredStatData(RequiredStats.FoldToStealBBvsBTN)?.StatValue?.Value,
                        sbGameTypeData?.GetRequiredStatData(RequiredStats.FoldToStealSBvsBTN)?.StatValue?.Value,
                        bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                else if (cellContent.ActionType == ActionTypes.Raise)
                {
                    // Example: SB raises 10 and BB raises 20, so 10 + (100 - 10) * 20 / 100 = 28.
                    value = CalculateRaise(bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                if (value != null)
                {
                    StatValueString = StatValueHelper.GetStatValue(value.Value, 100).ValueString.AddPrecedingZeroIfNeeded(context);
                    // A non-null value means both sbStat and bbStat were present, because every
                    // formula reads from them. The smaller opportunity count of the two blinds is
                    // kept.
                    Opportunities = Math.Min(sbStat.Opportunities, bbStat.Opportunities);
                }
            }
        }

        /// <summary>
        /// Both blinds fold. The stats are percentages, and so is the result.
        /// </summary>
        private static double? CalculateFold(double? bbFold, double? sbFold) => bbFold * sbFold / 100;

        /// <summary>
        /// One blind calls and none raises: the SB calls and the BB folds or calls, or the SB folds
        /// and the BB calls.
        /// </summary>
        private static double? CalculateCall(double? bbFold, double? sbFold, double? bbCall, double? sbCall) =>
            (sbCall * (bbFold + bbCall) + sbFold * bbCall) / 100;

        /// <summary>
        /// The SB raises, or the BB raises after the SB does not.
        /// </summary>
        private static double? CalculateRaise(double? bbRaise, double? sbRaise) => sbRaise + (100 - sbRaise) * bbRaise / 100;

        public override System.Windows.FrameworkElement GetRootView()
        {
            var textBlock = new System.Windows.Controls.TextBlock { Text = StatValueString };
            textBlock.WithFontOptions(Font);
            return SetProperties(textBlock);
        }
    }
}
