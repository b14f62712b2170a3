/*
 * Looks up base stats by nickname and room.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public interface IBaseStatsProvider
    {
        BaseStats Get(string nickname, Rooms room);
    }
}
