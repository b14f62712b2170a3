using ZenreVex.Common;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// One candidate action of a player: its type, the range of the amount put in and the range of
    /// the player's street total after it. ActionResolver narrows these against the table frames.
    /// </summary>
    public class ActionPossible
    {
        public HandPlayer Player;
        public ActionTypes ActionType;
        public Range AmountPossibleRange = Range.ZeroToInf;
        public Range AmountOfBetPossibleRange = Range.ZeroToInf;

        public ActionPossible(HandPlayer player, ActionTypes actionType)
        {
            Player = player;
            ActionType = actionType;
        }


        /// <summary>
        /// The candidate was adjusted from what the opponent did; such a candidate is not taken as
        /// the player's action from his stack alone.
        /// </summary>
        public bool CorrectedByOppAction;

        public override string ToString() => $"{ActionType} {AmountPossibleRange} (total {AmountOfBetPossibleRange}) seat {Player?.GetSeatNmb()}";
    }
}
