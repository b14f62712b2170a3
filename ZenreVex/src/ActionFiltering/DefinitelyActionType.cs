using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// A frame action fixed by the resolved live action; it stands for a PlayerFrameActionType.
    /// </summary>
    public class DefinitelyActionType
    {
        public readonly PlayerFrameActionType Value;

        public DefinitelyActionType(ActionTypes actionType, bool isCertain)
        {
            Value = new PlayerFrameActionType(actionType, isCertain);
        }

        public static implicit operator PlayerFrameActionType(DefinitelyActionType type) => type.Value;
    }
}
