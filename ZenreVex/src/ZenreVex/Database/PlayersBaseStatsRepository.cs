/*
 * Keeps per-player counters (vpip, pfr, limp cases and opportunities, hands) in memory, keyed by
 * the string form of nickname plus room, and mirrors changes to the players table. Load fills the
 * dictionary from the table, either directly or through LoadInBackground. WaitLoadingPlayers
 * blocks while such a background load is pending. During import, UpdateBaseStats bumps the
 * counters and queues the player in the insert cache if new or the update cache if known, and
 * FlushChanges writes both batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using ZenreVex.DataModel;
using Npgsql;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class PlayersBaseStatsRepository : IBaseStatsProvider
    {
        private bool isLoaded;

        public bool IsLoaded
        {
            get => this.isLoaded;
            set => this.isLoaded = value;
        }

        public event EventHandler Loaded = (_, __) => { };

        /// <summary>
        /// Keyed by NicknameRoom.ToStr(), so the same nickname in two rooms gives two entries.
        /// </summary>
        public Dictionary<string, Player> Players = new Dictionary<string, Player>();

        public Task LoadingTask;

        private UpdatePlayersCache updatePlayersCache = new UpdatePlayersCache();
        /// <summary>
        /// Built with SaveInterval 0, so queued inserts wait for FlushChanges.
        /// </summary>
        private InsertPlayersCache insertPlayersCache = new InsertPlayersCache();

        /// <summary>
        /// Returns null for a nickname and room pair that is not in the dictionary, which includes
        /// any pair before loading has finished.
        /// </summary>
        public BaseStats Get(string nickname, Rooms room)
        {
            var player = Players.GetValue(new NicknameRoom
            {
                Nickname = nickname, 
                Room = room
            }.ToStr());

            if (player != null)
            {
                return player.BaseStats;
            }
            return null;
        }

        public Task LoadInBackground()
        {
            // The continuation clears LoadingTask, so once loading ends WaitLoadingPlayers no
            // longer waits; a failed load is rethrown to those waiting, and a later caller may load
            // again.
            return this.LoadingTask = Task.Factory.StartNew(Load).ContinueWith<Task>((task) =>
            {
                this.LoadingTask = null;
                task.GetAwaiter().GetResult();
                return null;
            });
        }

        /// <summary>
        /// Blocks only while a background load is pending. Wait wraps the load's failure in an
        /// AggregateException, and its first inner exception is rethrown, so callers see the
        /// LoadingBaseStatsException from Load rather than the wrapper.
        /// </summary>
        public void WaitLoadingPlayers()
        {
            try
            {            
                if (this.LoadingTask != null)
                {
                    LogSessions.Main.EnterMethod("WaitingForLoadingPlayers");
                    var w = Stopwatch.StartNew();
                    this.LoadingTask.Wait();
                    w.Stop();
                    LogSessions.Main.LeaveMethod($"WaitingLoadingPlayers {w.ElapsedMilliseconds}ms");
                }
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions.First();
            }
        }
        
        /// <summary>
        /// Reads every players row, taking columns 1 to 8 as room, nickname and the six counters,
        /// in the order InsertPlayersCache writes them. A bad row, including a duplicate key that
        /// makes Players.Add throw, is logged and counted while loading goes on. IsLoaded, the
        /// Loaded event, the aggregator event and the metric come only after the whole table is
        /// read. A connection or query failure is logged as fatal and rethrown as
        /// LoadingBaseStatsException.
        /// </summary>
        public void Load()
        {
            Logger.Main.EnterMethod("PlayersBaseStatsRepository.Load");
            var errors = 0;
            try
            {
                using (NpgsqlConnection conn = ConnectionProvider.GetOpened())
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM players", conn))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        try
                        {
                            Players.Add(new NicknameRoom
                            {
                                Room = (Rooms) reader[1],
                                Nickname = (string) reader[2]
                            }.ToStr(), new Player
                            {
                                Room = (Rooms) reader[1],
                                Nickname = (string) reader[2],
                                BaseStats = new BaseStats
                                {
                                    VpipCases = reader[3].ToInt(),
                                    PfrCases = reader[4].ToInt(),
                                    VpipOpps = reader[5].ToInt(),
                                    LimpCases = reader[6].ToInt(),
                                    LimpOpps = reader[7].ToInt(),
                                    Hands = reader[8].ToInt(),
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            Logger.Main.LogExceptionUnique("failed to load player's base stats", ex);
                            errors++;
                        }
                    }
                
                Logger.Main.LogMessage($"Loaded players base stats: {Players.Count}, errors = {errors}");
                this.IsLoaded = true;
                Loaded(this, EventArgs.Empty);
                EventAggregator.GetEvent<PlayerBaseStatsLoaded>().Publish(Players.Count);
                Telemetry.Main.TrackMetric(TeleMetrics.PlayersInDatabaseCount, Players.Count);
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("loading players failed", ex, Level.Fatal);
                throw new LoadingBaseStatsException("Failed to load players base stats(Vpip, pfr etc.) from database.", ex);
            }
            finally
            {
                Logger.Main.LeaveMethod("PlayersBaseStatsRepository.Load");
            }
        }

        public void UpdateBaseStats(PlayerLightParseData baseStatsData, Rooms room)
        {
            UpdateBaseStats(baseStatsData.Nickname, room, baseStatsData.DidVpip, baseStatsData.DidPfr, baseStatsData.HadVpipOpp,
                baseStatsData.DidLimp, baseStatsData.HadLimpOpp);
        }

        /// <summary>
        /// Known players have their counters bumped and are queued for update. Unknown players are
        /// created, counted from this hand, queued for insert (the row text captures the counts at
        /// that moment, e.g. Hands 1) and added to the dictionary, so their next hand goes to the
        /// update cache. Exceptions are logged and swallowed so one bad player does not stop an
        /// import.
        /// </summary>
        public void UpdateBaseStats(string nickname, Rooms room, bool didVpip, bool didPfr, bool vpipOpp, bool didLimp, bool limpOpp)
        {
            try
            {
                Player player;
                string key = new NicknameRoom
                {
                    Nickname = nickname,
                    Room = room
                }.ToStr();
                if (Players.TryGetValue(key, out player))
                {
                    UpdatePlayerBaseStats(player, didVpip, didPfr, vpipOpp, didLimp, limpOpp);
                    updatePlayersCache.Add(player);
                }
                else
                {
                    player = new Player { Room = room, Nickname = nickname };
                    UpdatePlayerBaseStats(player, didVpip, didPfr, vpipOpp, didLimp, limpOpp);
                    insertPlayersCache.Add(player);
                    Players.Add(key, player);
                }
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogExceptionUnique("in UpdateBaseStats " + nickname + ", " + room, ex);
            }
        }

        /// <summary>
        /// Inserts run before updates, so a player inserted and then updated within the same batch
        /// already exists in the table when the update batch runs.
        /// </summary>
        public void FlushChanges()
        {
            insertPlayersCache.Execute();
            updatePlayersCache.Execute();
        }

        /// <summary>
        /// Each true flag adds 1 to its counter and Hands always grows by 1. For example, with only
        /// didVpip and vpipOpp true, counters 3/0/10/0/0/12 (VpipCases, PfrCases, VpipOpps,
        /// LimpCases, LimpOpps, Hands) become 4/0/11/0/0/13.
        /// </summary>
        private void UpdatePlayerBaseStats(Player player, bool didVpip, bool didPfr, bool vpipOpp, bool didLimp, bool limpOpp)
        {
            player.BaseStats.VpipCases += didVpip ? 1 : 0;
            player.BaseStats.PfrCases += didPfr ? 1 : 0;
            player.BaseStats.VpipOpps += vpipOpp ? 1 : 0;
            player.BaseStats.LimpCases += didLimp ? 1 : 0;
            player.BaseStats.LimpOpps += limpOpp ? 1 : 0;
            player.BaseStats.Hands++;
        }

        /// <summary>
        /// Picks the player with the largest Hands count among both loaded and newly added players.
        /// </summary>
        public Player GetMostGrinder()
        {
            return Players.Values.FirstWithMaxValue(p => p.BaseStats.Hands);
        }
    }
}
