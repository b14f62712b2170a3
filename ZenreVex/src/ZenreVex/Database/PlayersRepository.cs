/*
 * Keeps an in-memory table of per-player winnings and hand counts, loaded from the player_pdi
 * table and then patched as hands and tournament summaries are imported. PlayerHandsData holds one
 * player's summary and can merge another into it. PlayersRepository indexes the same objects
 * twice: in a list for ranking and in a dictionary keyed by nickname and room for lookup. Handlers
 * subscribed in the constructor update both under one lock, and Reload rebuilds them from the
 * database when a manual import stops. Two session-scoped collections reconcile tournament hands
 * with later summaries, so prizes and buy-ins are not taken from both.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Linq;
using Common;
using HandModels;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Accumulated cash and tournament results for one nickname in one room, optionally tied to an
    /// integrated alias.
    /// </summary>
    public class PlayerHandsData
    {
        public NicknameRoom Player { get; set; }

        /// <summary>
        /// Sums the cash and tournament hand counts, for example 120 cash plus 30 tournament gives
        /// 150. Returns 0 while no summary is set.
        /// </summary>
        public int HandsCount
        {
            get
            {
                if (WinningsSummary == null)
                    return 0;
                return WinningsSummary.CashWinData.HandsCount + WinningsSummary.TournamentsWinData.HandsCount;
            }
        }

        public PlayerWinningsSummary WinningsSummary { get; set; }
        /// <summary>
        /// Zero means no integrated alias; IsAlias, PlayerTitle and GetAliasPlayers all depend on
        /// this value.
        /// </summary>
        public int AliasId;
        
        public PlayerAliasKey PlayerAliasKey => new PlayerAliasKey
        {
            AliasId = this.AliasId,
            SinglePlayer = this.Player
        };

        public bool IsAlias => this.AliasId != 0;

        /// <summary>
        /// Resolved through GetEntityOrThrow on every access, so it is only meaningful when IsAlias
        /// is true.
        /// </summary>
        public List<NicknameRoom> GetAliasPlayers => this.AliasId.GetEntityOrThrow<PlayerAlias>().Players;

        public string PlayerTitle
        {
            get
            {
                if (!this.IsAlias)
                    return this.Player.Nickname;

                return this.AliasId.GetEntityOrThrow<PlayerAlias>().Name;
            }
        }

        /// <summary>
        /// Merges data's winnings into this instance and returns this instance. With no summary
        /// yet, it adopts data's summary through Clone. Otherwise it adds the cash and tournament
        /// parts separately, which requires data.WinningsSummary to be non-null.
        /// </summary>
        public PlayerHandsData Add(PlayerHandsData data)
        {
            if (WinningsSummary == null)
                WinningsSummary = data.WinningsSummary?.Clone();
            else
            {
                WinningsSummary.CashWinData.Add(data.WinningsSummary.CashWinData);
                WinningsSummary.TournamentsWinData.Add(data.WinningsSummary.TournamentsWinData);
            }

            return this;
        }
    }

    public class PlayersRepository
    {
        /// <summary>
        /// Holds the same objects as the values of _directory; its order changes whenever
        /// GetMostActivePlayers sorts it.
        /// </summary>
        private List<PlayerHandsData> _playersHandsData = new List<PlayerHandsData>();
        private readonly Dictionary<NicknameRoom, PlayerHandsData> _directory = new Dictionary<NicknameRoom, PlayerHandsData>();
        /// <summary>
        /// Tournament ids whose summary has been applied since the last reload or clear. Later
        /// hands from these tournaments only add hand counts and bounties.
        /// </summary>
        private readonly HashSet<long> _builtTounrneys = new HashSet<long>();
        /// <summary>
        /// For each tournament id and nickname, the prize, bounty and buy-in figures taken from
        /// hands, kept so that a later summary can roll them back.
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, TournamentPlayerTotals>> _tournamentsData =
            new Dictionary<long, Dictionary<string, TournamentPlayerTotals>>();
        private readonly ProcessedSummariesProvider _processedSummariesProvider;
        
        /// <summary>
        /// Guards every collection above. Hand counters change and PlayerUpdated is raised while it
        /// is held.
        /// </summary>
        private readonly object _locker = new object();
        
        /// <summary>
        /// Counts hands, not seats: each imported hand adds one, however many players sat in it.
        /// </summary>
        public int TourneyHandsCount;
        public int CashHandsCount;

        /// <summary>
        /// Raised inside the lock, so handlers run while _locker is held.
        /// </summary>
        public event Action<PlayerHandsData> PlayerUpdated = delegate { };

        public PlayersRepository()
        {
            _processedSummariesProvider = Workflow.Get<ProcessedSummariesProvider>();

            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(OnManualImportStopped);
            Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Subscribe(OnTournamentSummaryImported);
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
            Workflow.EventAggregator.GetEvent<StatisticsCleared>().Subscribe(OnStatisticsCleared);
        }

        /// <summary>
        /// IsLoaded becomes true only after Reload finishes. The telemetry reports the top three
        /// hand counts and sends 0 for a missing second or third player.
        /// </summary>
        public void Load()
        {
            Reload();
            IsLoaded = true;

            var mostActives = GetMostActivePlayers(3).ToList();
            if (mostActives.Count > 0)
            {
                Telemetry.Main?.TrackMetric(TeleMetrics.FirstActivePlayerHandsCount, mostActives[0].HandsCount);
                Telemetry.Main?.TrackMetric(TeleMetrics.SecondActivePlayerHandsCount, mostActives.Count > 1 ? mostActives[1].HandsCount : 0);
                Telemetry.Main?.TrackMetric(TeleMetrics.ThirdActivePlayerHandsCount, mostActives.Count > 2 ? mostActives[2].HandsCount : 0);
            }
        }
        
        private void OnManualImportStopped(object sender)
        {
            Reload();
        }

        /// <summary>
        /// Rebuilds everything from the database under the lock. Rows sharing a NicknameRoom merge
        /// into one entry, so rows with 10 and 5 hands give one player with 15. The counters sum
        /// every row. The return value is the number of distinct players.
        /// </summary>
        public int Reload()
        {
            lock (_locker)
            {
                _playersHandsData.Clear();
                _directory.Clear();
                _builtTounrneys.Clear();
                _tournamentsData.Clear();
                TourneyHandsCount = 0;
                CashHandsCount = 0;

                const string query = "select room_id, nickname, winnings_summary from player_pdi";
                
                // Column 0 is the room id, column 1 the nickname and column 2 the serialized
                // winnings summary.
                foreach (var phdata in query.ExecuteQuery(dr => new PlayerHandsData
                {
                    Player = dr[1].ToString().ToNicknameRoom((Rooms) dr[0].ToInt()),
                    AliasId = AliasHelper.FindIntegratedAlias(dr[1].ToString(), (Rooms) dr[0].ToInt())?.Id ?? 0,
                    WinningsSummary = ProtoHelper.Deserialize<PlayerWinningsSummary>((byte[]) dr[2])
                }))
                {
                    PlayerHandsData item = null;

                    if (!_directory.TryGetValue(phdata.Player, out item))
                        _directory.Add(phdata.Player, phdata);
                    else
                        item.Add(phdata);

                    TourneyHandsCount += phdata.WinningsSummary.TournamentsWinData.HandsCount;
                    CashHandsCount += phdata.WinningsSummary.CashWinData.HandsCount;
                }

                // Built from the dictionary, so each player appears once even after merged rows.
                _playersHandsData = _directory.Values.ToList();
                Workflow.EventAggregator.GetEvent<PlayersrRepositoryReloaded>().Publish(this);

                return _playersHandsData.Count;
            }
        }

        /// <summary>
        /// The negated key sorts in descending order, so counts 7, 50 and 20 become 50, 20, 7
        /// before Take.
        /// </summary>
        public IEnumerable<PlayerHandsData> GetMostActivePlayers(int count)
        {
            lock (_locker)
            {
                // The shared list is sorted in place and copied while the lock is held, so the
                // caller enumerates a copy that later imports do not change.
                _playersHandsData.SortBy(h => -h.HandsCount);
                return _playersHandsData.Take(count).ToList();
            }
        }

        public PlayerHandsData GetPlayer(NicknameRoom player)
        {
            lock (_locker)
            {
                return _directory.GetValue(player);
            }
        }

        public PlayerHandsData GetMostActivePlayer()
        {
            lock (_locker)
            {
                return _playersHandsData.FirstWithMaxValue(h => h.HandsCount);
            }
        }

        /// <summary>
        /// Each element takes the lock separately through GetPlayer; players not in the repository
        /// count as zero hands.
        /// </summary>
        public NicknameRoom GetMostActivePlayer(IEnumerable<NicknameRoom> players)
        {
            return players.FirstWithMaxValue(h =>
            {
                var hd = GetPlayer(h);
                return hd?.HandsCount ?? 0;
            });
        }

        /// <summary>
        /// Because this is an iterator, the lock is taken on the first MoveNext and held until
        /// enumeration ends or the enumerator is disposed. Imports on other threads wait during
        /// that time.
        /// </summary>
        public IEnumerable<PlayerHandsData> GetAllPlayers()
        {
            lock (_locker)
            {
                foreach (var playerHandsData in _playersHandsData)
                    yield return playerHandsData;
            }
        }

        public int GetPlayersCount()
        {
            lock (_locker)
                return _playersHandsData.Count;
        }
        
        
        /// <summary>
        /// Reads the dictionary without taking _locker, unlike GetPlayersCount.
        /// </summary>
        public int PlayersCount => _directory.Values.Count;

        public bool IsLoaded = false;

        /// <summary>
        /// Processes every seat of the hand: it creates or updates the player, raises
        /// PlayerUpdated, then records tournament money for a later summary.
        /// </summary>
        private void OnHandAutoImported(HandRecord sender)
        {
            lock (_locker)
            {
                foreach (var p in sender.Players)
                {
                    var nr = p.Nickname.ToNicknameRoom(sender.GetRoom());
                    
                    var dbPH = _directory.GetValue(nr);
                    var win = PlayerWinningsSummary.FromPlayerInHand(p, sender);

                    if (dbPH == null)
                    {
                        dbPH = new PlayerHandsData
                        {
                            Player = nr,
                            AliasId = AliasHelper.FindIntegratedAlias(nr.Nickname, nr.Room)?.Id ?? 0,
                            WinningsSummary = win,
                        };

                        _playersHandsData.Add(dbPH);
                        _directory.Add(nr, dbPH);
                    }
                    else
                    {
                        // The hand's full winnings are added unless the hand belongs to a
                        // tournament whose summary is already applied, either in this session or
                        // as reported by the provider.
                        if (
                            !sender.Origin.IsTournament || 
                            sender.TournamentInfo == null || 
                            (!this._builtTounrneys.Contains(sender.TournamentInfo.TournamentId.GetValueOrDefault()) 
                             && !this._processedSummariesProvider.IsSummaryBuilt(sender.TournamentInfo.TournamentId.GetValueOrDefault())))
                        {
                            var W = new PlayerHandsData
                            {
                                Player = nr,
                                WinningsSummary = win
                            };

                            dbPH.Add(W);
                        }
                        else //counts onky hands and prizes
                        {
                            // The summary already carries prizes and buy-ins, so only the hand
                            // count and any bounty are added here.
                            dbPH.WinningsSummary.TournamentsWinData.HandsCount++;
                            if (p.TournamentInfo.Bounty > 0)
                                dbPH.WinningsSummary.TournamentsWinData.AddBounty(p.TournamentInfo.Bounty,
                                    sender.TournamentInfo.BuyInWithRake.GetValueOrDefault());
                        }
                    }

                    PlayerUpdated?.Invoke(dbPH);

                    // Only tournament hands that show a prize, buy-in or bounty are recorded,
                    // keyed by tournament id and nickname.
                    if (sender.Origin.IsTournament && sender.TournamentInfo != null)
                    {
                        if (win.TournamentsWinData.Prizes > 0
                            || win.TournamentsWinData.BuyIns > 0
                            || win.TournamentsWinData.Bounties > 0)
                        {
                            var data = this._tournamentsData.GetOrCreate(sender.TournamentInfo.TournamentId.GetValueOrDefault());

                            data.AddOrSet(nr.Nickname, new TournamentPlayerTotals
                            {
                                Prizes = win.TournamentsWinData.Prizes,
                                Bounties = win.TournamentsWinData.Bounties,
                                BuyIns = win.TournamentsWinData.BuyIns,
                                currency = win.TournamentsWinData.Currency
                            });
                        }
                    }
                }

                // Done once per hand, after the seat loop.
                if (sender.Origin.IsTournament)
                    TourneyHandsCount++;
                else
                    CashHandsCount++;
            }
        }

        /// <summary>
        /// Applies a tournament summary to each listed player, then removes money already taken
        /// from that tournament's hands.
        /// </summary>
        private void OnTournamentSummaryImported(TournamentSummaryParseData summary)
        {
            if (summary == null)
                throw new ArgumentNullException(nameof(summary));

            lock (_locker)
            {
                if (summary.PlayerDatas != null)
                {
                    // Null when no hand of this tournament with money was seen since the last
                    // reload or clear.
                    var sessionData = this._tournamentsData.GetValue(summary.TournamentId);

                    foreach (var sPlayerData in summary.PlayerDatas)
                    {
                        var nr = sPlayerData.Nickname.ToNicknameRoom(summary.Room);
                        var p = _directory.GetValue(nr);
                        
                        var sumData = new PlayerHandsData
                        {
                            Player = nr,
                            AliasId = AliasHelper.FindIntegratedAlias(nr.Nickname, nr.Room)?.Id ?? 0,
                            WinningsSummary = PlayerWinningsSummary.FromTournamentSummary(sPlayerData, summary)
                        };
                        
                        if (p == null)
                        {
                            _playersHandsData.Add(p = sumData);
                            _directory.Add(nr, p);
                        }
                        else
                            p.Add(sumData);
                        
                        // Cached data, when present, replaces the whole tournament part and
                        // overrides both the summary and the hand-derived figures.
                        var psd = Workflow.Get<PsdCache>().FindItem(nr);
                        if (psd != null)
                            p.WinningsSummary.TournamentsWinData = psd.WinnningsSummary.TournamentsWinData.Clone();
                        else if (sessionData != null)
                        {
                            // Matched by nickname only, as the hand totals were stored.
                            var sData = sessionData.GetValue(nr.Nickname);
                            if (sData != null)
                            {
                                var cs = sData.currency; 
                                var cd = sumData.WinningsSummary.TournamentsWinData.Currency;
                                
                                // Takes back the hand-derived prize without bounties, and the
                                // buy-ins, converted from the hand currency into the summary
                                // currency. For example, prize 100, bounties 20 and buy-ins 10
                                // roll back 80 and 10, leaving bounties in place.
                                p.WinningsSummary.TournamentsWinData
                                    .RollbackTournament(
                                        (sData.Prizes - sData.Bounties).ConvertCurrencies(cs, cd), 
                                        sData.BuyIns.ConvertCurrencies(cs, cd), 
                                        0);
                            }
                        }

                        PlayerUpdated?.Invoke(p);
                        // Adding to a HashSet again has no effect. From now on, hands of this
                        // tournament take the count-only path.
                        this._builtTounrneys.Add(summary.TournamentId);
                    }
                }
            }
        }
        
        public bool ContainsPlayer(NicknameRoom player)
        {
            lock (_locker)
            {
                return _directory.ContainsKey(player);
            }
        }

        public bool CashHandsMoreThanTournaments => CashHandsCount >= TourneyHandsCount;

        /// <summary>
        /// Polls every 10 ms and never returns if Load does not complete.
        /// </summary>
        public void WaitUntilLoaded()
        {
            while (IsLoaded == false)
                Thread.Sleep(10);
        }

        private void OnStatisticsCleared(object sender)
        {
            OnStatisticsCleared();
        }

        /// <summary>
        /// Empties the collections but leaves TourneyHandsCount, CashHandsCount and IsLoaded
        /// unchanged.
        /// </summary>
        private void OnStatisticsCleared()
        {
            LogSessions.Main.EnterMethod("PlayersRepository.OnStatisticsCleared");
            lock (this._locker)
            {
                this._playersHandsData.Clear();
                this._directory.Clear();
                this._builtTounrneys.Clear();
                this._tournamentsData.Clear();
            }
            LogSessions.Main.LeaveMethod("PlayersRepository.OnStatisticsCleared");
        }
        
        /// <summary>
        /// Money figures recorded from one player's tournament hands, with the currency they are
        /// in, used by the summary rollback.
        /// </summary>
        class TournamentPlayerTotals
        {
            public double Prizes;
            public double Bounties;
            public double BuyIns;
            public Currencies currency;
        }
    }
}
