/*
 * Pairs a hand record with the name of the player it hit.
 */
using HandModels;

namespace ZenreVex.FilterEditor
{
    public struct HandHitedTest
    {
        public HandRecord Hand;
        public string HitedPlayer;
    }
}
