/*
 * Picks the hero's name from the players at a table in a given room.
 */
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
    public interface IHeronameProvider
    {
        string GetHeroname(Rooms room, List<string> playersAtTheTable);
    }
}
