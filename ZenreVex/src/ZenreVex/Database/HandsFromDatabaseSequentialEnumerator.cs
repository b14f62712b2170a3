using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using HandModels;
using Common;
using Gurock.SmartInspect;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Database
{
    /// <summary>
    /// Reads the hands of the given ids from handhistory in the order of the ids, a batch of ids
    /// per query. Ids without a row and rows that fail to parse are skipped.
    /// </summary>
    public sealed class HandsFromDatabaseSequentialEnumerator : IEnumerator<HandRecord>
    {
        private const int BatchSize = 500;

        private readonly IEnumerable<int> _handIds;
        private IEnumerator<int[]> _batches;
        private readonly Queue<HandRecord> _loaded = new Queue<HandRecord>();
        private HandRecord _current;

        public HandsFromDatabaseSequentialEnumerator(IEnumerable<int> handIds)
        {
            _handIds = handIds;
        }

        public bool MoveNext()
        {
            if (_batches == null)
                _batches = GetBatches().GetEnumerator();

            while (_loaded.Count == 0)
            {
                if (!_batches.MoveNext())
                    return false;

                foreach (var hand in Load(_batches.Current))
                    _loaded.Enqueue(hand);
            }

            _current = _loaded.Dequeue();
            return true;
        }

        private IEnumerable<int[]> GetBatches()
        {
            var batch = new List<int>(BatchSize);
            foreach (var id in _handIds)
            {
                batch.Add(id);
                if (batch.Count == BatchSize)
                {
                    yield return batch.ToArray();
                    batch.Clear();
                }
            }

            if (batch.Count > 0)
                yield return batch.ToArray();
        }

        private static IEnumerable<HandRecord> Load(int[] ids)
        {
            var rows = "select hh_id, room_id, hh from handhistory where hh_id = any(:ids)"
                .ExecuteQuery(r => new { Id = r[0].ToInt(), Room = r[1].ToInt(), Text = r[2].ToString() },
                    parameters: new NpgsqlParameter("ids", NpgsqlDbType.Array | NpgsqlDbType.Integer) { Value = ids })
                .GroupBy(r => r.Id)
                .ToDictionary(g => g.Key, g => g.First());

            foreach (var id in ids)
            {
                if (!rows.TryGetValue(id, out var row))
                    continue;

                HandRecord hand = null;
                try
                {
                    hand = HandRecord.Parse(row.Id, (Poker.Rooms) row.Room, row.Text);
                }
                catch (Exception ex)
                {
                    LogSessions.Database.LogExceptionUnique("In " + nameof(HandsFromDatabaseSequentialEnumerator) + "." + nameof(MoveNext), ex, null, Level.Warning);
                }

                if (hand != null)
                    yield return hand;
            }
        }

        /// <summary>
        /// Starts over from the first id on the next MoveNext.
        /// </summary>
        public void Reset()
        {
            Dispose();
        }

        public void Dispose()
        {
            _batches?.Dispose();
            _batches = null;
            _loaded.Clear();
        }

        public HandRecord Current => _current;
        object IEnumerator.Current => Current;
    }
}
