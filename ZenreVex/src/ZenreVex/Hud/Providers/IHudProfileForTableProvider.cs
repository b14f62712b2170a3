/*
 * Returns the default HUD profile for a game type and table window handle.
 */
using ZenreVex.Model;
using ZenreVex.Poker;
using System;

namespace ZenreVex.Hud.Providers
{
    public interface IHudProfileForTableProvider
    {
        HudProfile GetDefaultHudProfile(GameTypesRange gameType, nint tableHWnd);
    }
}
