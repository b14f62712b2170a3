/*
 * Lists the kinds of player action a hand can record, including leaving the table.
 */
namespace JalriVo
{
    public enum ActionType
    {
        Fold,
        Call,
        Raise,
        Bet,
        Check,
        PreFlopRaise,
        LeftTable
    }
}
