/*
 * Builds one StatValue from a filter id, stat data, player statistics data and a game types range.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    public interface IStatValueBuilder
    {
        StatValue BuildStat(int fiterId, StatData statData, PlayerStatisticsData psd, GameTypesRange gameTypesRange);
    }
}
