/*
 * Kinds of positioned HUD item, with Undefined as 0.
 */
namespace ZenreVex.Hud
{
    public enum HudPositionedItemTypes
    {
        Undefined,
        StatPageItem,
        HudMenu,
        ShownCards,
        AutoHud
    }
}
