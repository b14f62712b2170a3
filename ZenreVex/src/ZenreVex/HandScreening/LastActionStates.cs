/*
 * Last action kinds, with None as 0.
 */
namespace ZenreVex.HandScreening
{
    public enum LastActionStates
    {
        None,
        Fold,
        Call,
        Raise,
        Bet,
        Check,
        AllIn
    }
}
