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
        }

        public void Update(BlindsVsStealCellContent cellContent, StatisticsViewData data, ViewState context)
        {
            if (data.CurrentHand == null)
            {
                throw new System.InvalidOperationException("CurrentHand can't be null");
            }
            // Either blind may be absent from the hand, and then nothing is computed.
            var sbPlayer = data.CurrentHand.GetPlayerByPosition(Positions.SB)?.Nickname.ToNicknameRoom(data.CurrentHand.Room);
            var bbPlayer = data.CurrentHand.GetPlayerByPosition(Positions.BB)?.Nickname.ToNicknameRoom(data.CurrentHand.Room);
            if (sbPlayer.HasValue && bbPlayer.HasValue)
            {
                // For the player this cell belongs to, the already loaded statistics are reused
                // instead of a cache lookup.
                var sbpsd = Equals(sbPlayer.Value, data.Player) ? data.Psd : psdCache.GetPsd(sbPlayer.Value);
                var bbpsd = Equals(bbPlayer.Value, data.Player) ? data.Psd : psdCache.GetPsd(bbPlayer.Value);
                var sbStat = sbpsd.GetGameTypeData(data.GameTypeProfile.Id).GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealSbStat(cellContent.ActionType));
                var bbStat = bbpsd.GetGameTypeData(data.GameTypeProfile.Id).GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealBbStat(cellContent.ActionType));
                var sbGameTypeData = sbpsd.GetGameTypeData(data.GameTypeProfile.Id);
                var bbGameTypeData = bbpsd.GetGameTypeData(data.GameTypeProfile.Id);
                var value = null as double?;
                if (cellContent.ActionType == ActionTypes.Fold)
                {
                    value = CalculateFold(bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                else if (cellContent.ActionType == ActionTypes.Call)
                {
                    value = CalculateCall(bbGameTypeData?.GetRequiredStatData(RequiredStats.FoldToStealBBvsBTN)?.StatValue?.Value,
                        sbGameTypeData?.GetRequiredStatData(RequiredStats.FoldToStealSBvsBTN)?.StatValue?.Value,
                        bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                else if (cellContent.ActionType == ActionTypes.Raise)
                {
                    value = CalculateRaise(bbStat?.StatValue?.Value, sbStat?.StatValue?.Value);
                }
                if (value != null)
                {
                    // The combined value is only as reliable as the blind with fewer samples, so
                    // the smaller opportunity count is shown.
                    Opportunities = Math.Min(sbStat.Opportunities, bbStat.Opportunities);
                }
            }
        }
    }
}
