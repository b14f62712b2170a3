/*
 * Maps each RequiredStats value to the filter that counts it, and groups the blinds-versus-steal
 * stats by the action taken. Filters come from RequiredStatsBuilder, with their id forced to the
 * negated enum value. The lookup methods choose among the fold, call and raise variants for the
 * big and small blind facing a button steal.
 */
using ZenreVex.Poker;
using System;
using System.Collections.ObjectModel;

namespace ZenreVex.Model
{
    public static class RequiredStatsHelper
    {
        /// <summary>
        /// A required stat is checked at import as a filter of its own, built by
        /// RequiredStatsBuilder and kept under a fixed negative id that no saved filter takes, so
        /// its statistics are found under the same id after a restart.
        /// </summary>
        public static int GetFilterId(RequiredStats stat) => -(int)stat;

        public static Filter GetFilter(RequiredStats stat)
        {
            // The id is set after Compile, so whatever id the built filter had is replaced; a stat
            // whose enum value is 7 gets id -7.
            var filter = RequiredStatsBuilder.Build(stat).Compile();
            filter.Id = GetFilterId(stat);
            return filter;
        }

        /// <summary>
        /// Each of these lists holds the big blind variant first and the small blind variant
        /// second.
        /// </summary>
        public static readonly ReadOnlyCollection<RequiredStats> FoldToStealStats = new(
            [
                RequiredStats.FoldToStealBBvsBTN,
                RequiredStats.FoldToStealSBvsBTN,
            ]
        );
        public static readonly ReadOnlyCollection<RequiredStats> CallToStealStats = new(
            [
                RequiredStats.CallToStealBBvsBTN,
                RequiredStats.CallToStealSBvsBTN,
            ]
        );
        public static readonly ReadOnlyCollection<RequiredStats> RaiseToStealStats = new(
            [
                RequiredStats.RaiseToStealBBvsBTN,
                RequiredStats.RaiseToStealSBvsBTN,
            ]
        );

        /// <summary>
        /// Only Fold, Call and Raise have lists; any other action throws.
        /// </summary>
        public static ReadOnlyCollection<RequiredStats> GetBlindsVsStealStats(ActionTypes actionType)
        {
            if(actionType == ActionTypes.Fold)
            {
                return FoldToStealStats;
            }
            else if (actionType == ActionTypes.Call)
            {
                return CallToStealStats;
            }
            else if (actionType == ActionTypes.Raise)
            {
                return RaiseToStealStats;
            }
            else
            {
                throw new InvalidOperationException("No blinds vs steal stats for action " + actionType);
            }
        }

        /// <summary>
        /// Returns the big blind against button variant for the action, and throws for any action
        /// other than Fold, Call or Raise.
        /// </summary>
        public static RequiredStats GetBlindsVsStealBbStat(ActionTypes actionType)
        {
            if (actionType == ActionTypes.Fold)
            {
                return RequiredStats.FoldToStealBBvsBTN;
            }
            else if (actionType == ActionTypes.Call)
            {
                return RequiredStats.CallToStealBBvsBTN;
            }
            else if (actionType == ActionTypes.Raise)
            {
                return RequiredStats.RaiseToStealBBvsBTN;
            }
            else
            {
                throw new InvalidOperationException("No blinds vs steal BB for action " + actionType);
            }
        }

        /// <summary>
        /// Makes the same choice as GetBlindsVsStealBbStat, but for the small blind against the
        /// button.
        /// </summary>
        public static RequiredStats GetBlindsVsStealSbStat(ActionTypes actionType)
        {
            if (actionType == ActionTypes.Fold)
            {
                return RequiredStats.FoldToStealSBvsBTN;
            }
            else if (actionType == ActionTypes.Call)
            {
                return RequiredStats.CallToStealSBvsBTN;
            }
            else if (actionType == ActionTypes.Raise)
            {
                return RequiredStats.RaiseToStealSBvsBTN;
            }
            else
            {
                throw new InvalidOperationException("No blinds vs steal SB for action " + actionType);
            }
        }
    }
}
