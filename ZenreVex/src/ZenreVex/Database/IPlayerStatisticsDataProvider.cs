/*
 * Returns player statistics data for a player given by nickname and room.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public interface IPlayerStatisticsDataProvider
    {
        PlayerStatisticsData GetPsd(NicknameRoom player);
    }
}
