using dalbeRel;
using ZenreVex;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// One player in one frame: stack behind, chips in on the frame's street, the action shown and
    /// what he won.
    /// </summary>
    public class PlayerFrame
    {
        public PlayerInfo Info;
        public double Stack;
        public double InvestedAmount;
        public PlayerFrameActionType ActionType;
        public PlayerFrameActionType LiveActionType;
        public IPocketCards Cards;
        public double PotWon;
        public double ReturnedBet;

        public double BehindSeatSize => Stack;
        public double Winnings { get => PotWon; set => PotWon = value; }
        public IPocketCards Hand => Cards;

        /// <summary>
        /// The action shown for the street; the same value as ActionType.
        /// </summary>
        public PlayerFrameActionType FrameStreetAction { get => ActionType; set => ActionType = value; }

        /// <summary>
        /// The action the room shows for the player; the same value as LiveActionType.
        /// </summary>
        public PlayerFrameActionType ResultStreetAction { get => LiveActionType; set => LiveActionType = value; }

        /// <summary>
        /// Settles the live action shown for the player.
        /// </summary>
        public void SetActionType(ActionTypes? actionType) => LiveActionType = new PlayerFrameActionType(actionType, true);
        public ActionTypes? GetLiveActionValue() => LiveActionType.ActionType;

        /// <summary>
        /// Settles the street action.
        /// </summary>
        public void ApplyActionType(ActionTypes? actionType) => ActionType = new PlayerFrameActionType(actionType, true);

        public double A() => BehindSeatSize;
        public ActionTypes? a() => FrameStreetAction.ActionType;
        public ActionTypes? B() => ResultStreetAction.ActionType;
        public bool b() => FrameStreetAction.ActionType == ActionTypes.Fold;

        public object Clone() => MemberwiseClone();

        public override string ToString() => $"#{Info?.GetSeatNmb()} behind={Stack} in={InvestedAmount} {ActionType}";
    }
}
