/*
 * Decides whether a player counts as a regular for a game type profile.
 */
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public interface IRegHelper
    {
        /// <summary>
        /// The player can be named either by nickname and room or by alias id.
        /// </summary>
        bool IsReg(string nickname, Rooms room, GameTypeProfile gameTypeProfile);
        bool IsReg(int aliasId, GameTypeProfile gameTypeProfile);
    }
}
