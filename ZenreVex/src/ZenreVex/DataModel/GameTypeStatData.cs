using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's statistics in one game type: the hands played, the amount won, and one StatData
    /// per filter, keyed by the filter's short id.
    /// </summary>
    [ProtoContract]
    public class GameTypeStatData
    {
        [ProtoMember(1)]
        public Dictionary<ushort, StatData> FiltersData = new Dictionary<ushort, StatData>();

        [ProtoMember(2)]
        public int HandsCount;

        [ProtoMember(3)]
        public float AmountWon;

        /// <summary>
        /// Amount won per 100 hands; null without hands.
        /// </summary>
        public double? WinRate => HandsCount == 0 ? (double?)null : AmountWon * 100.0 / HandsCount;

        /// <summary>
        /// Null when the filter has no data here.
        /// </summary>
        public virtual StatData GetStatData(int filterId)
        {
            return GetStatDataByShortId(filterId.GetFilterShortId());
        }

        public StatData GetRequiredStatData(RequiredStats stat)
        {
            return GetStatData(RequiredStatsHelper.GetFilterId(stat));
        }

        public StatData GetStatDataByShortId(ushort filterShortId)
        {
            return FiltersData.TryGetValue(filterShortId, out var statData) ? statData : null;
        }

        public int GetOpportunities(int filterId)
        {
            return GetStatData(filterId)?.Opportunities ?? 0;
        }

        /// <summary>
        /// The filters that have data here, each with its data.
        /// </summary>
        public IEnumerable<Tuple<int, StatData>> GetStatsData(IEnumerable<int> filterIds)
        {
            return filterIds.Select(id => Tuple.Create(id, GetStatData(id))).Where(h => h.Item2 != null);
        }

        public void AddStatData(ushort filterShortId, StatData statData)
        {
            FiltersData[filterShortId] = statData;
        }

        public void AddStatData(int filterId, StatData statData)
        {
            AddStatData(filterId.GetFilterShortId(), statData);
        }

        /// <summary>
        /// Adds other's hands, winnings and filter data; filters missing here are cloned, so later
        /// changes to other do not reach this instance.
        /// </summary>
        public GameTypeStatData AddData(GameTypeStatData other)
        {
            HandsCount += other.HandsCount;
            AmountWon += other.AmountWon;
            foreach (var pair in other.FiltersData)
            {
                if (FiltersData.TryGetValue(pair.Key, out var statData))
                    statData.AddData(pair.Value);
                else
                    FiltersData.Add(pair.Key, pair.Value.Clone());
            }
            return this;
        }

        public void CombineWith(GameTypeStatData other)
        {
            AddData(other);
        }

        public GameTypeStatData Clone()
        {
            return new GameTypeStatData().AddData(this);
        }

        public static GameTypeStatData Union(IEnumerable<GameTypeStatData> datas)
        {
            var result = new GameTypeStatData();
            foreach (var data in datas)
                result.AddData(data);
            return result;
        }

        /// <summary>
        /// Deals the filters out over chunksCount parts; the hands and winnings go with the first
        /// part. No filters give no parts.
        /// </summary>
        public IEnumerable<GameTypeStatData> SplitOn(int chunksCount)
        {
            var first = true;
            foreach (var chunk in FiltersData.Select((pair, index) => new { pair, index }).GroupBy(h => h.index % Math.Max(1, chunksCount)))
            {
                var data = new GameTypeStatData { FiltersData = chunk.ToDictionary(h => h.pair.Key, h => h.pair.Value) };
                if (first)
                {
                    first = false;
                    data.HandsCount = HandsCount;
                    data.AmountWon = AmountWon;
                }
                yield return data;
            }
        }

        /// <summary>
        /// Joins the parts SplitOn made.
        /// </summary>
        public static GameTypeStatData FromSplitedData(IEnumerable<GameTypeStatData> datas)
        {
            return Union(datas);
        }
    }
}
