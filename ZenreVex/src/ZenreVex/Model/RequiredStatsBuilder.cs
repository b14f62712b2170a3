/*
 * Maps a RequiredStats value to a StatBuilder chain describing the situation that stat counts.
 */
using System;
using ZenreVex.Poker;
namespace ZenreVex.Model
{
    public class RequiredStatsBuilder
    {
        /// <summary>
        /// Every supported stat starts from a villain raise marked FirstNonFoldAction from the
        /// button. The cases differ only in the player's answer (fold, call or raise) and seat (BB
        /// or SB); e.g. CallToStealSBvsBTN ends in PlayerCalls.FromSB.
        /// </summary>
        public static StatBuilder Build(RequiredStats stat)
        {
            switch (stat)
            {
                case RequiredStats.FoldToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromBB;
                case RequiredStats.FoldToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerFolds.FromSB;
                case RequiredStats.CallToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromBB;
                case RequiredStats.CallToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerCalls.FromSB;
                case RequiredStats.RaiseToStealBBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromBB;
                case RequiredStats.RaiseToStealSBvsBTN:
                    return StatBuilder.Create()
                        .VillainRaises.FirstNonFoldAction.FromBTN
                        .PlayerRaises.FromSB;
            }
            // Reached for any enum value without a case above, so a new RequiredStats member needs
            // a matching case here.
            throw new NotImplementedException($"Building required stat {stat} is not implemented");
        }
    }
}
