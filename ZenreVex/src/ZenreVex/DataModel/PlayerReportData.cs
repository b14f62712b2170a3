/*
 * Collects hand records into two sorted sets, one for cash hands and one for tourney hands, which
 * protobuf serializes under tags 1 and 2. Each mutator takes LockObject before touching either
 * set, so other reports, batches or single records can be merged in from several threads. Records
 * that compare equal under the set's ordering are stored once, and the bulk methods return this so
 * calls can be chained.
 */
using System.Collections.Generic;
using Placeholders;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class PlayerReportData
    {
        [ProtoMember(1)]
        public SortedSet<HandRecord> CashDatas = new SortedSet<HandRecord>();
        [ProtoMember(2)]
        public SortedSet<HandRecord> TourneysDatas = new SortedSet<HandRecord>();
        public object LockObject = new object();

        public PlayerReportData Add(PlayerReportData reportData)
        {
            lock (LockObject)
            {
                // A null report leaves both sets unchanged; only this instance's lock is held
                // while the other report's sets are read.
                if (reportData != null)
                {
                    CashDatas.UnionWith(reportData.CashDatas);
                    TourneysDatas.UnionWith(reportData.TourneysDatas);
                }
                return this;
            }
        }

        public PlayerReportData AddCashData(IEnumerable<HandRecord> reportHandDatas )
        {
            lock (LockObject)
            {
                // A null batch is ignored rather than passed to UnionWith.
                if (reportHandDatas != null)
                {
                    CashDatas.UnionWith(reportHandDatas);
                }

                return this;
            }

        }

        public PlayerReportData AddTourneyData(IEnumerable<HandRecord> reportHandDatas)
        {
            lock (LockObject)
            {
                if (reportHandDatas != null)
                {
                    TourneysDatas.UnionWith(reportHandDatas);
                }

                return this;
            }
        }

        public void Add(HandRecord reportHandData)
        {
            lock (LockObject)
            {
                // The IsRake flag alone decides the set: true goes to TourneysDatas, false to
                // CashDatas.
                if (reportHandData.IsRake)
                {
                    TourneysDatas.Add(reportHandData);
                }
                else
                {
                    CashDatas.Add(reportHandData);
                }
            }
        }
    }
}
