/*
 * Stores counts of cases and opportunities, summed action profit and optional follow-up action
 * stats for one board group id, serialized with protobuf. AddData sums another group's counters
 * into this one and creates or merges the nested next-action stats, and Clone copies the id and
 * then merges this group into the new instance.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class BoardGroupStatData : ICloneable<BoardGroupStatData>
    {
        [ProtoMember(1)]
        public ushort BoardGroupId;
        [ProtoMember(2)]
        public int Cases;
        [ProtoMember(3)]
        public int Opportunites;
        [ProtoMember(4)]
        public NextHerosActionsStatData NextHerosActionsStatData;
        [ProtoMember(5)]
        public double ActionProfit;

        public double ActionProfitAverage
        {
            get
            {
                // Double divided by int: for example, 12.5 over 5 cases gives 2.5, and with zero
                // cases the result is infinity or NaN rather than an exception.
                return ActionProfit / Cases;
            }
        }

        public BoardGroupStatData()
        {
        }

        public BoardGroupStatData(ushort groupId)
        {
            BoardGroupId = groupId;
        }

        public NextHerosActionsStatData GetNextHerosActionsStatData()
        {
            // Creates the nested stats on first request so callers can increment without a null
            // check.
            return NextHerosActionsStatData ?? (NextHerosActionsStatData = new NextHerosActionsStatData());
        }

        public StatValue StatValue
        {
            get
            {
                return StatValueHelper.GetStatValue(Cases, Opportunites);
            }
        }

        /// <summary>
        /// Assumes both objects describe the same group, since BoardGroupId is not compared or
        /// changed.
        /// </summary>
        public BoardGroupStatData AddData(BoardGroupStatData data)
        {
            Cases += data.Cases;
            Opportunites += data.Opportunites;
            if (data.NextHerosActionsStatData != null)
            {
                if (NextHerosActionsStatData == null)
                {
                    // Stores a clone rather than the other group's object when this group has no
                    // nested stats yet.
                    NextHerosActionsStatData = data.NextHerosActionsStatData.Clone();
                }
                else
                {
                    NextHerosActionsStatData.AddData(data.NextHerosActionsStatData);
                }
            }
            ActionProfit += data.ActionProfit;
            return this;
        }

        public BoardGroupStatData Clone()
        {
            // Copies only the id and lets AddData bring over the counters, profit and nested
            // stats.
            return new BoardGroupStatData
            {
                BoardGroupId = BoardGroupId
            }.AddData(this);
        }
    }
}
