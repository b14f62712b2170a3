using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The blinds' combined fold/call/raise frequency against a steal.
    /// </summary>
    [ProtoContract]
    public class BlindsVsStealCellContent : SystemStatCellContent, IHasRequiredStatsToImport
    {
        [ProtoMember(1)]
        public ActionTypes ActionType;

        /// <summary>
        /// The combined call frequency also reads the blinds' fold stats.
        /// </summary>
        public IEnumerable<RequiredStats> GetRequiredStatsToImport() =>
            ActionType == ActionTypes.Call
                ? RequiredStatsHelper.CallToStealStats.Concat(RequiredStatsHelper.FoldToStealStats)
                : RequiredStatsHelper.GetBlindsVsStealStats(ActionType);
    }
}
