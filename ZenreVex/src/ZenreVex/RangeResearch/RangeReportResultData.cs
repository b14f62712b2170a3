/*
 * Carries a report's found players, processed count and stats data. SplitOn breaks it into chunks
 * by splitting the stats, and FromSplittedData rebuilds one object from the chunks.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public class RangeReportResultData
    {
        [ProtoMember(1)] public List<NicknameRoom> FoundPlayers = new List<NicknameRoom>();
        [ProtoMember(2)] public int PlayersProcessed;
        [ProtoMember(3)] public GameTypeStatData StatsData = new GameTypeStatData();

        public int PlayersFound => FoundPlayers.Count;

        public IEnumerable<RangeReportResultData> SplitOn(int chunksCount)
        {
            // Set once the first chunk is produced. Only that chunk gets the FoundPlayers list and
            // PlayersProcessed; later chunks keep an empty list and zero. For example, splitting
            // into 3 gives one chunk with players and two with only stats.
            var isFirst = false;
            foreach(var data in StatsData.SplitOn(chunksCount))
            {
                var result = new RangeReportResultData { StatsData = data };
                if(!isFirst)
                {
                    isFirst = true;
                    result.FoundPlayers = FoundPlayers;
                    result.PlayersProcessed = PlayersProcessed;
                }
                yield return result;
            }
        }

        /// <summary>
        /// Takes players and count from datas[0], so the first element must be the first chunk
        /// SplitOn produced. An empty list throws on that index.
        /// </summary>
        public static RangeReportResultData FromSplittedData(List<RangeReportResultData> datas)
        {
            return new RangeReportResultData
            {
                PlayersProcessed = datas[0].PlayersProcessed,
                FoundPlayers = datas[0].FoundPlayers,
                StatsData = GameTypeStatData.FromSplitedData(datas.Select(x => x.StatsData))
            };
        }
    }
}
