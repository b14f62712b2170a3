using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Npgsql;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tournament infos by tournament id, kept in memory. Save writes them all as one large
    /// object whose id is kept in key_value; Load reads them back.
    /// </summary>
    public class TournamentInfoRepository
    {
        public const string LargeObjectIdKey = "tournament_infos_large_object_id";

        private readonly Dictionary<long, TournamentInfo> _tournaments = new Dictionary<long, TournamentInfo>();
        private readonly ManualResetEventSlim _loaded = new ManualResetEventSlim(false);

        public bool IsLoading { get; private set; }

        public bool IsLoaded => _loaded.IsSet;

        public void Load()
        {
            IsLoading = true;
            try
            {
                var id = GetLargeObjectId();
                if (id != null)
                {
                    var infos = PgDatabaseHelper.DeserializeLargeObject<List<TournamentInfo>>(id.Value) ?? new List<TournamentInfo>();
                    lock (_tournaments)
                    {
                        foreach (var info in infos)
                            _tournaments[info.Id] = info;
                    }
                }
            }
            finally
            {
                IsLoading = false;
                _loaded.Set();
            }
        }

        public void WaitUntilLoaded()
        {
            _loaded.Wait();
        }

        public Task WaitUntilLoadedAsync()
        {
            return Task.Run(() => WaitUntilLoaded());
        }

        /// <summary>The info of the tournament, or null when none is known.</summary>
        public TournamentInfo Get(long tournamentId)
        {
            lock (_tournaments)
            {
                TournamentInfo info;
                return _tournaments.TryGetValue(tournamentId, out info) ? info : null;
            }
        }

        /// <summary>
        /// Takes buy-in, rake, currency, room and player count from a tournament summary into the
        /// tournament's info, creating the info when the tournament is new.
        /// </summary>
        public void ImportTournamentSummary(TournamentSummaryParseData data, out TournamentInfo tournamentInfo)
        {
            lock (_tournaments)
            {
                if (!_tournaments.TryGetValue(data.TournamentId, out tournamentInfo))
                {
                    tournamentInfo = new TournamentInfo { Id = data.TournamentId };
                    _tournaments.Add(data.TournamentId, tournamentInfo);
                }

                tournamentInfo.BuyIn = (float)data.BuyIn;
                tournamentInfo.Rake = (float)data.Rake;
                tournamentInfo.Currency = data.Currency;
                tournamentInfo.Room = data.Room;
                if (data.TotalPlayers > 0)
                    tournamentInfo.TotalPlayers = data.TotalPlayers;
            }
        }

        public void Save()
        {
            List<TournamentInfo> infos;
            lock (_tournaments)
                infos = _tournaments.Values.ToList();

            var oldId = GetLargeObjectId();
            var newId = infos.SerializeLargeObect();
            "INSERT INTO key_value (key, value) VALUES (@key, @value) ON CONFLICT (key) DO UPDATE SET value = @value"
                .ExecuteNonQuery(new NpgsqlParameter("key", LargeObjectIdKey), new NpgsqlParameter("value", newId.ToString()));
            if (oldId != null)
                PgDatabaseHelper.DeleteLargeObject(oldId.Value);
        }

        private static uint? GetLargeObjectId()
        {
            var value = "SELECT value FROM key_value WHERE key = @key"
                .ExecuteSingleValue(h => h?.ToString(), null, new NpgsqlParameter("key", LargeObjectIdKey));
            uint id;
            return uint.TryParse(value, out id) ? id : (uint?)null;
        }
    }
}
