/*
 * Contexts for HUD positions; Default is an alias with the same value as LiveTable, 1, so Replayer
 * follows as 2.
 */
namespace ZenreVex.Hud
{
    public enum HudPositionContextTypes
    {
        Undefined,
        LiveTable,
        Default = LiveTable,
        Replayer
    }
}
