/*
 * Holds the ProtoBuf-serialized ranges that a player's base statistics must fall into.
 * HitsExceptHandsRange tests one player's stats against the VPIP, PFR, VPIP-minus-PFR and limp
 * ranges. IsDefault reports whether every range is left at its widest setting.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public class BaseStatsRange: IHasIsDefault
    {
        [ProtoMember(1)] public Common.Range VpipRange = Common.Range.ZeroTo100;
        [ProtoMember(2)] public Common.Range PfrRange = Common.Range.ZeroTo100;
        [ProtoMember(3)] public Common.Range VpipPfrDifference = Common.Range.ZeroTo100;
        [ProtoMember(4)] public Common.Range LimpRange = Common.Range.ZeroTo100;
        [ProtoMember(5)] public Common.Range HandsRange = Common.Range.ZeroToInf;

        /// <summary>
        /// Throws ArgumentNullException on null stats. HandsRange is not checked here. The
        /// difference range is tested against Vpip - Pfr; for example, Vpip 30 and Pfr 22 give 8,
        /// which must lie inside VpipPfrDifference.
        /// </summary>
        public bool HitsExceptHandsRange(BaseStats stats)
        {
            if(stats==null)
            {
                throw new System.ArgumentNullException(nameof(stats));
            }
            return VpipRange.Contains(stats.Vpip) &&
                   PfrRange.Contains(stats.Pfr) &&
                   VpipPfrDifference.Contains(stats.Vpip- stats.Pfr) &&
                   LimpRange.Contains(stats.Limp);
        }

        /// <summary>
        /// Each percentage range is asked whether it contains ZeroTo100Instance. HandsRange must
        /// report IsZeroToInf.
        /// </summary>
        public bool IsDefault()
        {
            return VpipRange.Contains(Common.Range.ZeroTo100Instance) &&
                   PfrRange.Contains(Common.Range.ZeroTo100Instance) &&
                   VpipPfrDifference.Contains(Common.Range.ZeroTo100Instance) &&
                   LimpRange.Contains(Common.Range.ZeroTo100Instance) &&
                   HandsRange.IsZeroToInf;
        }
    }
}
