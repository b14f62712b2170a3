/*
 * Estimates playing time and average table count from hand timestamps taken in sequence. Gaps
 * between consecutive hands shorter than MinInactiveInterval count as play, and longer gaps count
 * as breaks.
 */
using Common;
using ZenreVex.DataModel;
using Placeholders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class HandsFlowHelper
    {
        public static TimeSpan MinInactiveInterval = TimeSpan.FromSeconds(360);
        public static TimeSpan MaxHandInterval = TimeSpan.FromSeconds(240);

        /// <summary>
        /// Returns the time-weighted mean number of open tables, weighting each counted gap by how
        /// many tables had a hand within MaxHandInterval of the current one. For example, a 60 s
        /// gap while three tables are active adds 60 s to timePlayed and 180 s to the sum, giving
        /// 3.0. With no counted gap it divides zero by zero and returns NaN.
        /// </summary>
        public static double GetAveragePlayedTables(IEnumerable<HandRecord> handGraphDatas, out TimeSpan timePlayed)
        {
            Dictionary<int, DateTime> dates = new Dictionary<int, DateTime>();
            timePlayed = TimeSpan.Zero;
            TimeSpan tablesCountTimeSum = TimeSpan.Zero;
            DateTime? date = null;
            foreach (var handGraphData in handGraphDatas)
            {
                dates.AddOrSet(handGraphData.ReferenceHash, handGraphData.Timestamp);
                if (!date.HasValue)
                {
                    date = handGraphData.Timestamp;
                }
                else
                {
                    var handInterval = (handGraphData.Timestamp - date.Value);
                    if (handInterval < MinInactiveInterval)
                    {
                        timePlayed += handInterval;
                        // The current hand's own table was just stored, so the count is already at
                        // least one.
                        tablesCountTimeSum += handInterval.Multiply(Math.Max(1, dates.Values.Count(p => handGraphData.Timestamp - p < MaxHandInterval)));
                    }

                    date = handGraphData.Timestamp;
                }
            }

            return (double)tablesCountTimeSum.Ticks / (double)timePlayed.Ticks;
        }

        /// <summary>
        /// Sums gaps under MinInactiveInterval; empty input or a single date gives zero.
        /// </summary>
        public static TimeSpan GetTimePlayed(IEnumerable<DateTime> dates)
        {
            var timePlayedSum = TimeSpan.Zero;
            DateTime? date = null;

            foreach (var currentDate in dates)
            {
                if (!date.HasValue)
                {
                    date = currentDate;
                }
                else
                {
                    var handInterval = currentDate - date;

                    if (handInterval < MinInactiveInterval)
                    {
                        timePlayedSum += handInterval.Value;
                    }

                    date = currentDate;
                }
            }

            return timePlayedSum;
        }
    }
}
