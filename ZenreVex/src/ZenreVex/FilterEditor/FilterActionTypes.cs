/*
 * Action kinds for filters: five player actions numbered 0 to 4, then the same five for the
 * villain at 5 to 9.
 */
namespace ZenreVex.FilterEditor
{
    public enum FilterActionTypes
    {
        /// <summary>
        /// Each villain action sits exactly five places after the matching player action, so the
        /// two groups must stay in the same order.
        /// </summary>
        PlayerCalls,
        PlayerRaises,
        PlayerChecks,
        PlayerBets,
        PlayerFolds,
        VillainCalls,
        VillainRaises,
        VillainChecks,
        VillainBets,
        VillainFolds
    }
}
