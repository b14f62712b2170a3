/*
 * Keeps an in-memory cache of tournament summaries, keyed by tournament id and room, and fills it
 * from the tournament_summaries table. FindSummary loads the cache on first use, so callers need
 * not call Load or LoadAsync first. A manual reset event lets other threads block until loading
 * finishes. Add puts new summaries into the same cache, while FindSummaryText skips the cache and
 * reads the summary text with its own query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Database.Providers
{
    public sealed class TournamentSummaryRepository : ITournamentSummaryTextProvider, IDisposable
    {
        /// <summary>
        /// Guarded by _lock in FindSummary, Add and Load.
        /// </summary>
        private readonly Dictionary<TournamentKey, TournamentSummaryParseData> _tournamentDictionary = new Dictionary<TournamentKey, TournamentSummaryParseData>();
        private readonly object _lock = new object();
        /// <summary>
        /// Starts unsignaled, is reset when a load begins and is set when it succeeds, which
        /// releases WaitUntilLoaded.
        /// </summary>
        private readonly ManualResetEvent _loadEvent = new ManualResetEvent(false);
        private bool _disposed;

        public bool IsLoading { get; private set; } = false;
        public bool IsLoaded { get; private set; } = false;

        public TournamentSummaryParseData FindSummary(long tournamentId, Rooms room)
        {
            lock (_lock)
            {
                // C# locks are reentrant for the same thread, so the nested lock taken in
                // LoadIfNotLoaded and Load does not block this thread.
                LoadIfNotLoaded();
                _tournamentDictionary.TryGetValue(new TournamentKey(tournamentId, room), out var tournament);
                return tournament;
            }
        }

        public void Add(TournamentSummaryParseData data)
        {
            lock (_lock)
            {
                var key = new TournamentKey(data);

                // A duplicate key throws here, whereas Load skips rows whose key is already in the
                // cache.
                if (_tournamentDictionary.ContainsKey(key))
                {
                    throw new InvalidOperationException($"Tournament summary for tournament #{data.TournamentId} has been already added to cache");
                }

                _tournamentDictionary.Add(key, data);
            }
        }

        public async Task LoadAsync() => await Task.Run(Load);

        public void LoadIfNotLoaded()
        {
            lock (_lock)
            {
                if (IsLoading)
                {
                    WaitUntilLoaded();
                }
                else if (!IsLoaded)
                {
                    Load();
                }
            }
        }

        public void Load()
        {
            // Returns early, before taking the lock, once loading has started or finished.
            if (IsLoading || IsLoaded)
            {
                return;
            }

            lock (_lock)
            {
                LogSessions.Database.EnterMethod(nameof(TournamentSummaryRepository) + "." + nameof(Load));

                _loadEvent.Reset();
                IsLoading = true;

                var sw = Stopwatch.StartNew();
                var count = 0;

                try
                {
                    // The first column of each row holds protobuf bytes, which are deserialized
                    // into a summary.
                    foreach (var summary in "select data from tournament_summaries".ExecuteQuery(r => ProtoHelper.Deserialize<TournamentSummaryParseData>((byte[])r[0])))
                    {
                        _tournamentDictionary.AddIfNotExists(new TournamentKey(summary), summary);

                        count++;
                    }
                }
                catch
                {
                    // Clearing the flag lets a later call retry. IsLoaded stays false and the
                    // event is not set.
                    IsLoading = false;
                    throw;
                }

                sw.Stop();
                LogSessions.Database.LogMessage($"Loaded {count} summaries for {sw.Elapsed}.");

                IsLoading = false;
                IsLoaded = true;

                _loadEvent.Set();
                LogSessions.Database.LeaveMethod(nameof(TournamentSummaryRepository) + "." + nameof(Load));
            }
        }

        public void WaitUntilLoaded() => _loadEvent.WaitOne();
        
        /// <summary>
        /// Runs its own query, so it does not depend on the cache being loaded.
        /// </summary>
        public string FindSummaryText(long tournamentId, Rooms room) => $"select summary from tournament_summaries where tournament_id = {tournamentId} and room_id = {(ushort)room}".ExecuteString();

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _loadEvent.Dispose();
            _disposed = true;
        }

        /// <summary>
        /// Has no Equals or GetHashCode overrides, so dictionary lookups use the default value-type
        /// equality over both fields.
        /// </summary>
        private struct TournamentKey
        {
            private readonly Rooms _room;
            private readonly long _tournamentId;

            public TournamentKey(TournamentSummaryParseData header) : this(header.TournamentId, header.Room) { }

            public TournamentKey(long tournamentId, Rooms room)
            {
                _room = room;
                _tournamentId = tournamentId;
            }
        }
    }
}
