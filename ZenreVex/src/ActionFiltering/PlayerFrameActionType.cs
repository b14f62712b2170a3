using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// An action seen in a frame for a player, and whether it is certain; null ActionType means
    /// the frame shows no action.
    /// </summary>
    public struct PlayerFrameActionType
    {
        public ActionTypes? ActionType;
        public bool IsCertain;
        public bool IsUncertainBetOrRaise;

        public PlayerFrameActionType(ActionTypes? actionType, bool isCertain)
        {
            ActionType = actionType;
            IsCertain = isCertain;
            IsUncertainBetOrRaise = false;
        }

        public bool IsDefined => IsCertain || (!ActionType.HasValue && !IsUncertainBetOrRaise);
        public bool B => IsCertain;
        public bool IsTentative => !IsCertain;
        public bool IsKnown() => ActionType.HasValue;
        public bool IsCertainNotAll() => IsCertain && ActionType.HasValue;

        public override string ToString() => (ActionType?.ToString() ?? (IsUncertainBetOrRaise ? "Bet/Raise" : "none")) + (IsCertain ? "" : "?");
    }
}
