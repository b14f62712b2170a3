using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's cash game totals kept in the winnings summary.
    /// </summary>
    [ProtoContract]
    public class PlayerStatisticsWinData
    {
        [ProtoMember(1)]
        public int HandsCount { get; set; }

        public void Add(PlayerStatisticsWinData data)
        {
            HandsCount += data.HandsCount;
        }

        public PlayerStatisticsWinData Clone()
        {
            return new PlayerStatisticsWinData
            {
                HandsCount = HandsCount
            };
        }
    }
}
