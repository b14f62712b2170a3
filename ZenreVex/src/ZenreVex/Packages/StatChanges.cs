/*
 * Applies one set of changes to a Filter in a fixed order. Position limits go into hand options
 * and actions first, then the matching name text is written. After that come an optional custom
 * action, the bet-sizing text, an extra parameter and finally a full name override. Each step that
 * edits the name works on the name left by the step before it.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    /// <summary>
    /// Filter changes stats not by standard bounds (max, min, or specific condition)
    /// but by changing filter by specific rules
    /// </summary>
    public class StatChanges
    {

        public Positions? PlayerPositions;
        public Positions? VillainPositions;
        public Range PlayerStackRange;
        public Range VillainStackRange;
        public Range PlayerEffectiveStackRange;
        public Range VillainEffectiveStackRange;
        /// <summary>
        /// Runs after the position naming, so any name change it makes is still edited by the
        /// bet-sizing, parameter and Name steps.
        /// </summary>
        public Action<Filter> ActionOnFilter;
        /// <summary>
        /// A missing bound defaults to 0 on the left and positive infinity on the right when the
        /// name is built.
        /// </summary>
        public double? BetSizingLeft;
        public double? BetSizingRight;
        public string Parameter;
        public string Name;

        public void ApplyToFilter(Filter filter)
        {
            if (this.PlayerPositions != null)
            {
                filter.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (int) this.PlayerPositions.Value);
                // Widens every player action to all positions, so the hand option set above is
                // what limits the player's position.
                filter.GetAllPlayerActions().ForEach(h =>
                    h.Positions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 |
                                  Positions.CO | Positions.BTN | Positions.SB | Positions.BB | Positions.Straddle);
            }

            if (this.VillainPositions != null)
            {
                filter.GetAllActions().Where(h => h.IsVillainsAction)
                    .ForEach(h => h.Positions = this.VillainPositions.Value);
                // The same villain positions are also set on the actions returned by
                // GetFirstActions.
                filter.GetFirstActions(h => h.IsVillainsAction).ForEach(h => h.Positions = this.VillainPositions.Value);
            }

            if (this.PlayerPositions != null && this.VillainPositions == null)
                filter.Name = PackageNameHelper.SetPositions(this.PlayerPositions.Value, filter.Name);
            else if (this.PlayerPositions != null && this.VillainPositions != null)
                filter.Name = PackageNameHelper.SetPositionsVsPositions(this.PlayerPositions.Value, this.VillainPositions.Value, filter.Name);
            else if (this.PlayerPositions == null && this.VillainPositions != null)
                filter.Name = PackageNameHelper.SetVsPositions(this.VillainPositions.Value, filter.Name);

            this.ActionOnFilter?.Invoke(filter);

            if (this.BetSizingLeft != null || this.BetSizingRight != null)
                filter.Name = PackageNameHelper.SetBetSizingInBB(this.BetSizingLeft ?? 0, this.BetSizingRight ?? Double.PositiveInfinity, filter.Name);

            if (this.Parameter != null)
                filter.Name = PackageNameHelper.AddParameter(filter.Name, this.Parameter);

            // Applied last, so it replaces every name change made above.
            if (this.Name != null)
                filter.Name = this.Name;
        }
    }
}
