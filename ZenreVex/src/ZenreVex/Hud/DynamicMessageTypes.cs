/*
 * Kinds of dynamic message, numbered 0 to 3.
 */
namespace ZenreVex.Hud
{
    public enum DynamicMessageTypes
    {
        StartHand,
        Action,
        Deal,
        HandHistory
    }
}
