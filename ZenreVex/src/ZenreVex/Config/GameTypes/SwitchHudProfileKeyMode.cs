/*
 * Three modes for a key that switches HUD profile, numbered 0 to 2.
 */
namespace ZenreVex.Config.GameTypes
{
    public enum SwitchHudProfileKeyMode
    {
        HoldUntilNextHand,
        RollbackOnKeyRelease,
        HoldTroughAllHandsAtTheTable,
    }
}
