/*
 * Keeps one player's, or one alias group's, poker statistics: per-game-type and per-hero data,
 * cash and tournament winnings, tournament summaries and hand report records, serialized with
 * protobuf. Reads go through two caches built in the constructor. Writers fetch or create a
 * FilterStatData under the shared lock and push values into it, and the UpdateCached methods then
 * refresh cached items that are not the stored dictionary values themselves. Hand counts and
 * winnings for a game type add up the type and every subtype known to ConfigGameTypes. AddData
 * merges another instance into this one.
 */
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataView.Controls;
using HandRecord = Placeholders.HandRecord;

namespace ZenreVex.DataModel;

[ProtoContract]
public class PlayerStatisticsData
{
    private NicknameRoom _Player;

    [ProtoMember(1)]
    public NicknameRoom Player
    {
        get
        {
            return _Player;
        }
        set
        {
            _Player = value;
        }
    }

    /// <summary>
    /// Keyed by game type id; each entry holds per-filter stats keyed by filter short id, as
    /// FilterStatData lookups show.
    /// </summary>
    [ProtoMember(2)]
    public Dictionary<int, GameTypeStatData> GameTypeDatas = new Dictionary<int, GameTypeStatData>();

    [ProtoMember(3)]
    public int TotalHandsCount;

    [ProtoMember(6)]
    public PlayerReportData ReportData;

    /// <summary>
    /// Keyed by game type option id plus hero id; a hero id of 0 in lookups means all heroes taken
    /// together.
    /// </summary>
    [ProtoMember(10)]
    public Dictionary<HerosGameTypeDataKey, GameTypeStatData> HerosGameTypeDatas = new Dictionary<HerosGameTypeDataKey, GameTypeStatData>();

    [ProtoMember(7)]
    public PlayerWinningsSummary WinnningsSummary = new PlayerWinningsSummary();

    [ProtoMember(9)]
    public PlayerTournamentSummaries TournamentSummaries = new PlayerTournamentSummaries();

    /// <summary>
    /// Carries no ProtoMember, so it is not part of the serialized data; the constructor creates it
    /// with a reference back to this instance.
    /// </summary>
    public GameTypeStatDataCache GameTypeStatDataCache;

    public HerosGameTypeStatDataCache HerosGameTypeStatDataCache;

    public bool IsPartial;

    public bool IsChangedByAutoImport;

    /// <summary>
    /// A non-null list marks this instance as an alias aggregate, and AliasId then identifies the
    /// alias.
    /// </summary>
    public List<NicknameRoom> AliasPlayers;

    public int AliasId;

    private static RuntimeTypeModel _rangeReseachTypeModel;

    /// <summary>
    /// Guards the dictionaries and caches in the methods that lock; GetGameTypeData, FindStatData
    /// and the non-filter OrCreate methods take no lock themselves.
    /// </summary>
    private readonly object _lock = new object();

    public uint Oid;

    /// <summary>
    /// Built on first use and compiled once, this model maps only the player, the game type data,
    /// the total hand count and the hero data, so winnings, tournament summaries and report data
    /// are left out of anything it serializes.
    /// </summary>
    public static RuntimeTypeModel RangeReseachTypeModel
    {
        get
        {
            if (_rangeReseachTypeModel == null)
            {
                RuntimeTypeModel model = TypeModel.Create();
                MetaType metaType = model.Add(typeof(PlayerStatisticsData), applyDefaultBehaviour: false);
                metaType.AddField(1, "Player");
                metaType.AddField(2, "GameTypeDatas");
                metaType.AddField(3, "TotalHandsCount");
                metaType.AddField(4, "HerosGameTypeDatas");
                model.Compile();
                _rangeReseachTypeModel = model;
            }
            return _rangeReseachTypeModel;
        }
    }

    public bool IsAlias => AliasPlayers != null;

    /// <summary>
    /// Uses the single-player key built from Player unless this is an alias, in which case only
    /// AliasId identifies it.
    /// </summary>
    public PlayerAliasKey PlayerAliasKey
    {
        get
        {
            if (!IsAlias)
            {
                return PlayerAliasKey.FromSinglePlayer(Player);
            }
            return PlayerAliasKey.FromAlias(AliasId);
        }
    }

    /// <summary>
    /// Creates a new provider on every call, wrapping either the one player or the alias list.
    /// </summary>
    public IPlayersProvider Players
    {
        get
        {
            if (!IsAlias)
            {
                return new SinglePlayerProvider(Player);
            }
            return new MultiplePlayerProvider(AliasPlayers);
        }
    }

    /// <summary>
    /// Both caches get this instance so they can read the dictionaries declared above.
    /// </summary>
    public PlayerStatisticsData()
    {
        GameTypeStatDataCache = new GameTypeStatDataCache(this);
        HerosGameTypeStatDataCache = new HerosGameTypeStatDataCache(this);
    }

    /// <summary>
    /// Goes through the cache rather than the raw dictionary; returns null when the cache has no
    /// item for the game type.
    /// </summary>
    public StatData GetStatDataFull(int filterId, int gameTypeId)
    {
        lock (_lock)
        {
            return GameTypeStatDataCache.GetItem(gameTypeId)?.GetStatData(filterId);
        }
    }

    public GameTypeStatData GetGameTypeDataFull(int gameTypeId)
    {
        lock (_lock)
        {
            return GameTypeStatDataCache.GetItem(gameTypeId);
        }
    }

    public StatData GetHerosStatDataFull(int filterId, HerosGameTypeDataKey key)
    {
        lock (_lock)
        {
            return HerosGameTypeStatDataCache.GetItem(key)?.GetStatData(filterId);
        }
    }

    public GameTypeStatData GetHerosGameTypeDataFull(int gameTypeOptionId, byte heroId)
    {
        return GetHerosGameTypeDataFull(new HerosGameTypeDataKey
        {
            GameTypeOptionId = gameTypeOptionId,
            HeroId = heroId
        });
    }

    public GameTypeStatData GetHerosGameTypeDataFull(HerosGameTypeDataKey key)
    {
        lock (_lock)
        {
            return HerosGameTypeStatDataCache.GetItem(key);
        }
    }

    /// <summary>
    /// Returns only the stored entry for this exact id, or null, without going through the cache or
    /// taking the lock.
    /// </summary>
    public virtual GameTypeStatData GetGameTypeData(int gameTypeId)
    {
        GameTypeStatData value = null;
        GameTypeDatas.TryGetValue(gameTypeId, out value);
        return value;
    }

    public GameTypeStatData GetGameTypeDateOrCreate(int gameTypeid)
    {
        return GameTypeDatas.GetOrCreate(gameTypeid);
    }

    /// <summary>
    /// Creates the game type entry and the filter entry when either is missing, then wraps the
    /// filter data with the same short id.
    /// </summary>
    public FilterStatData GetFilterStatDataOrCreateByShortId(ushort filterShortId, int gameTypeId)
    {
        lock (_lock)
        {
            return GameTypeDatas.GetOrCreate(gameTypeId).FiltersData.GetOrCreate(filterShortId).ToFsd(filterShortId);
        }
    }

    /// <summary>
    /// Same as the short-id version, but turns the full filter id into its short id first.
    /// </summary>
    public FilterStatData GetFilterStatDataOrCreate(int filterId, int gameTypeId)
    {
        lock (_lock)
        {
            return GameTypeDatas.GetOrCreate(gameTypeId).FiltersData.GetOrCreate(filterId.GetFilterShortId()).ToFsd(filterId.GetFilterShortId());
        }
    }

    /// <summary>
    /// With hero id 0 the result is a union of every stored hero entry, whatever its game type
    /// option; otherwise it is the exact entry, or null.
    /// </summary>
    public virtual GameTypeStatData GetHerosGameTypeData(HerosGameTypeDataKey key)
    {
        GameTypeStatData value = null;
        if (key.HeroId == 0)
        {
            return GameTypeStatData.Union(HerosGameTypeDatas.Values);
        }
        HerosGameTypeDatas.TryGetValue(key, out value);
        return value;
    }

    public GameTypeStatData GetHerosGameTypeDateOrCreate(int gameTypeOptionId, byte heroId)
    {
        return GetHerosGameTypeDateOrCreate(new HerosGameTypeDataKey
        {
            GameTypeOptionId = gameTypeOptionId,
            HeroId = heroId
        });
    }

    public GameTypeStatData GetHerosGameTypeDateOrCreate(HerosGameTypeDataKey key)
    {
        return HerosGameTypeDatas.GetOrCreate(key);
    }

    public FilterStatData GetHerosFilterStatDataOrCreate(int filterId, int gameTypeOptionId, byte heroId)
    {
        return GetHerosFilterStatDataOrCreate(filterId, new HerosGameTypeDataKey
        {
            GameTypeOptionId = gameTypeOptionId,
            HeroId = heroId
        });
    }

    public FilterStatData GetHerosFilterStatDataOrCreate(int filterId, HerosGameTypeDataKey key)
    {
        lock (_lock)
        {
            return HerosGameTypeDatas.GetOrCreate(key).FiltersData.GetOrCreate(filterId.GetFilterShortId()).ToFsd(filterId.GetFilterShortId());
        }
    }

    /// <summary>
    /// Locks the StatData object rather than _lock, so updates to different filters do not block
    /// each other.
    /// </summary>
    public void UpdateFilterStat(FilterStatData fsd, FilterStatValue checkData, bool allowDuplicatesInDiagrams = false)
    {
        lock (fsd.StatData)
        {
            fsd.StatData.Update(checkData, isNew: true, allowDuplicatesInDiagrams);
        }
    }

    /// <summary>
    /// Pushes a new value into every cached game type whose range contains the given type. Cached
    /// items that are the same object as a stored value are skipped. An unknown game type id, given
    /// or cached, throws. For example, updating a subtype also updates a cached parent type whose
    /// range covers it.
    /// </summary>
    public void UpdateCachedFilterStatData(ushort filterShortId, int gameTypeId, FilterStatValue checkData)
    {
        lock (_lock)
        {
            GameTypeProfile gameTypeProfile = ConfigGameTypes.I.FindGameTypeProfile(gameTypeId) ?? throw new InvalidOperationException("No gametype with id = " + gameTypeId);
            foreach (GameTypeStatData item in from kvp in GameTypeStatDataCache.CachedItems
                                              where gameTypeProfile.GameTypesRange.IsSubtypeOf(ConfigGameTypes.I.FindGameTypeProfile(kvp.Key)?.GameTypesRange ?? throw new InvalidOperationException("No gametype with id = " + kvp.Key))
                                              select kvp.Value)
            {
                // A cached item can be the stored value itself, and skipping it here means this
                // method never updates a stored value.
                if (!GameTypeDatas.ContainsValue(item))
                {
                    StatData statDataByShortId = item.GetStatDataByShortId(filterShortId);
                    if (statDataByShortId != null)
                    {
                        statDataByShortId.Update(checkData, isNew: true, allowDuplicatesInDiagrams: false);
                    }
                    else
                    {
                        // With no stats yet for this filter, the item gets a fresh StatData seeded
                        // with the value.
                        item.AddStatData(filterShortId, new StatData().Update(checkData, isNew: true, allowDuplicatesInDiagrams: false));
                    }
                }
            }
        }
    }

    public void UpdateCachedHerosFilterStatData(int filterId, int gameTypeOptionId, byte heroId, FilterStatValue checkData)
    {
        UpdateCachedHerosFilterStatData(filterId, new HerosGameTypeDataKey
        {
            GameTypeOptionId = gameTypeOptionId,
            HeroId = heroId
        }, checkData);
    }

    /// <summary>
    /// Hero version of the cache update: cached keys whose option id has no profile are skipped
    /// instead of throwing, and the full filter id is used directly.
    /// </summary>
    public void UpdateCachedHerosFilterStatData(int filterId, HerosGameTypeDataKey key, FilterStatValue checkData)
    {
        lock (_lock)
        {
            GameTypeProfile cachedGameType = ConfigGameTypes.I.FindGameTypeProfile(key.GameTypeOptionId);
            foreach (GameTypeStatData item in from kvp in HerosGameTypeStatDataCache.CachedItems
                                              where ConfigGameTypes.I.FindGameTypeProfile(kvp.Key.GameTypeOptionId) is GameTypeProfile cachedProfile && cachedGameType.GameTypesRange.IsSubtypeOf(cachedProfile.GameTypesRange)
                                              select kvp.Value)
            {
                if (!HerosGameTypeDatas.ContainsValue(item))
                {
                    StatData statData = item.GetStatData(filterId);
                    if (statData != null)
                    {
                        statData.Update(checkData, isNew: true, allowDuplicatesInDiagrams: false);
                    }
                    else
                    {
                        item.AddStatData(filterId, new StatData().Update(checkData, isNew: true, allowDuplicatesInDiagrams: false));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks every configured profile with the matching tourney flag and keeps the one with the
    /// most hands, subtypes included. A tie keeps the first one found. Returns null when there is
    /// no data or every count is zero. For example, a parent whose two subtypes have 30 and 20
    /// hands counts 50.
    /// </summary>
    public GameTypeProfile GetMajorGameType(bool isTourney)
    {
        lock (_lock)
        {
            if (GameTypeDatas.Count == 0)
            {
                return null;
            }
            int num = 0;
            GameTypeProfile result = null;
            foreach (GameTypeProfile item in from p in ConfigGameTypes.I.GameTypeProfiles
                                             where p.GameTypesRange.IsTourney == isTourney
                                             select p)
            {
                int handsCount = GetHandsCount(item.Id);
                if (handsCount > num)
                {
                    num = handsCount;
                    result = item;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Returns the stored key with the largest hand count, subtypes included, or 0 when nothing is
    /// stored.
    /// </summary>
    public int GetMajorGameTypeId()
    {
        lock (_lock)
        {
            if (GameTypeDatas.Count == 0)
            {
                return 0;
            }
            return GameTypeDatas.FirstWithMaxValue((KeyValuePair<int, GameTypeStatData> h) => GetHandsCount(h.Key)).Key;
        }
    }

    /// <summary>
    /// Only keys that ConfigGameTypes accepts as valid are considered; the winner is then read
    /// through the cache.
    /// </summary>
    public GameTypeStatData GetMajorData()
    {
        lock (_lock)
        {
            if (GameTypeDatas.Count == 0)
            {
                return null;
            }
            return GetGameTypeDataFull((from p in GameTypeDatas
                                        where ConfigGameTypes.I.IsGameTypeIdValid(p.Key)
                                        select p).FirstWithMaxValue((KeyValuePair<int, GameTypeStatData> h) => GetHandsCount(h.Key)).Key);
        }
    }

    public void IncrementCashWinData(PlayerStatisticsWinData delta)
    {
        lock (_lock)
        {
            WinnningsSummary.CashWinData.Add(delta);
        }
    }

    /// <summary>
    /// Adds the type's own HandsCount to each subtype's. Union drops repeated profiles, so none is
    /// counted twice. An unknown id, or a type with no stored data, gives 0.
    /// </summary>
    public int GetHandsCount(int gameTypeId)
    {
        GameTypeProfile gameTypeProfile = ConfigGameTypes.I.FindGameTypeProfile(gameTypeId);
        if (gameTypeProfile == null)
        {
            return 0;
        }
        return gameTypeProfile.ToIEnumerableWithSingleItem().Union(ConfigGameTypes.I.GetSubtypes(gameTypeProfile)).Sum((GameTypeProfile h) => GetGameTypeData(h.Id)?.HandsCount ?? 0);
    }

    /// <summary>
    /// Same summing as GetHandsCount, but over AmountWon, with the float values added into a
    /// double.
    /// </summary>
    public double GetAmountWon(int gameTypeId)
    {
        GameTypeProfile gameTypeProfile = ConfigGameTypes.I.FindGameTypeProfile(gameTypeId);
        if (gameTypeProfile == null)
        {
            return 0.0;
        }
        return gameTypeProfile.ToIEnumerableWithSingleItem().Union(ConfigGameTypes.I.GetSubtypes(gameTypeProfile)).Sum((GameTypeProfile h) => GetGameTypeData(h.Id)?.AmountWon ?? 0f);
    }

    /// <summary>
    /// Sums amount won and hands over each configured cash game type that has stored data. The rate
    /// is won amount times 100 per hand, so 25 won over 500 hands gives 5.0. It is null when there
    /// are no hands.
    /// </summary>
    public double? GetCashWinRate(out int hands)
    {
        double num = 0.0;
        hands = 0;
        foreach (GameTypeStatData item in from h in ConfigGameTypes.I.CashGameTypes
                                          select GetGameTypeData(h.Id) into h
                                          where h != null
                                          select h)
        {
            num += item.AmountWon;
            hands += item.HandsCount;
        }
        if (hands == 0)
        {
            return null;
        }
        return num * 100 / hands;
    }

    public int GetHerosHandsCount(int gameTypeOptionId, byte heroId)
    {
        return GetHerosHandsCount(new HerosGameTypeDataKey
        {
            GameTypeOptionId = gameTypeOptionId,
            HeroId = heroId
        });
    }

    /// <summary>
    /// Takes the option and its subtypes. With hero id 0, it adds the hands of every hero entry for
    /// each of those option ids; otherwise it looks up that one hero's entry for each.
    /// </summary>
    public int GetHerosHandsCount(HerosGameTypeDataKey key)
    {
        GameTypeProfile gameTypeProfile = ConfigGameTypes.I.FindGameTypeProfile(key.GameTypeOptionId);
        if (gameTypeProfile == null)
        {
            return 0;
        }
        IEnumerable<GameTypeProfile> enumerable = gameTypeProfile.ToIEnumerableWithSingleItem().Union(ConfigGameTypes.I.GetSubtypes(gameTypeProfile));
        if (key.HeroId == 0)
        {
            return enumerable.Sum((GameTypeProfile h) => HerosGameTypeDatas.Where((KeyValuePair<HerosGameTypeDataKey, GameTypeStatData> p) => p.Key.GameTypeOptionId == h.Id).Sum((KeyValuePair<HerosGameTypeDataKey, GameTypeStatData> p) => p.Value.HandsCount));
        }
        return enumerable.Sum((GameTypeProfile h) => GetHerosGameTypeData(new HerosGameTypeDataKey
        {
            GameTypeOptionId = h.Id,
            HeroId = key.HeroId
        })?.HandsCount ?? 0);
    }

    /// <summary>
    /// Creates ReportData on the first record and returns this so calls can be chained.
    /// </summary>
    public PlayerStatisticsData Add(HandRecord reportHandData)
    {
        if (ReportData == null)
        {
            ReportData = new PlayerReportData();
        }
        ReportData.Add(reportHandData);
        return this;
    }

    /// <summary>
    /// Entries present on both sides are merged in place; entries only in other are cloned before
    /// being stored. TotalHandsCount is always added. The ignoreReportData flag skips only the
    /// winnings and tournament summaries, and ReportData itself is never merged here: AddReportData
    /// does that.
    /// </summary>
    public PlayerStatisticsData AddData(PlayerStatisticsData other, bool ignoreReportData = false)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }
        foreach (KeyValuePair<int, GameTypeStatData> gameTypeData in other.GameTypeDatas)
        {
            if (GameTypeDatas.TryGetValue(gameTypeData.Key, out var value))
            {
                value.AddData(gameTypeData.Value);
            }
            else
            {
                GameTypeDatas.Add(gameTypeData.Key, gameTypeData.Value.Clone());
            }
        }
        foreach (KeyValuePair<HerosGameTypeDataKey, GameTypeStatData> herosGameTypeData in other.HerosGameTypeDatas)
        {
            if (HerosGameTypeDatas.TryGetValue(herosGameTypeData.Key, out var value2))
            {
                value2.AddData(herosGameTypeData.Value);
            }
            else
            {
                HerosGameTypeDatas.Add(herosGameTypeData.Key, herosGameTypeData.Value.Clone());
            }
        }
        TotalHandsCount += other.TotalHandsCount;
        if (!ignoreReportData)
        {
            WinnningsSummary.CashWinData.Add(other.WinnningsSummary.CashWinData);
            TournamentSummaries.Add(other.TournamentSummaries);
            WinnningsSummary.TournamentsWinData.Add(other.WinnningsSummary.TournamentsWinData);
        }
        return this;
    }

    /// <summary>
    /// Returns early only when both lists are non-null and empty. A null list is skipped, and if
    /// both are null ReportData is still created with nothing added.
    /// </summary>
    public PlayerStatisticsData AddReportData(List<HandRecord> cashData, List<HandRecord> tourneyDatas)
    {
        if (cashData?.Count == 0 && tourneyDatas?.Count == 0)
        {
            return this;
        }
        PlayerReportData reportData = ReportData ?? (ReportData = new PlayerReportData());
        if (cashData != null && cashData.Count > 0)
        {
            reportData.AddCashData(cashData);
        }
        if (tourneyDatas != null && tourneyDatas.Count > 0)
        {
            reportData.AddTourneyData(tourneyDatas);
        }
        return this;
    }

    /// <summary>
    /// Mirrors the list overload using other's report data; other itself must not be null.
    /// </summary>
    public PlayerStatisticsData AddReportData(PlayerStatisticsData other)
    {
        if (other.ReportData?.CashDatas?.Count == 0 && other.ReportData?.TourneysDatas?.Count == 0)
        {
            return this;
        }
        PlayerReportData reportData = ReportData ?? (ReportData = new PlayerReportData());
        if (other.ReportData?.CashDatas?.Count > 0)
        {
            reportData.AddCashData(other.ReportData.CashDatas);
        }
        if (other.ReportData?.TourneysDatas?.Count > 0)
        {
            reportData.AddTourneyData(other.ReportData.TourneysDatas);
        }
        return this;
    }

    /// <summary>
    /// True only when ReportData and its tournament list both exist and hold at least one record.
    /// </summary>
    public bool HasTourneyDatas()
    {
        lock (_lock)
        {
            return ReportData?.TourneysDatas?.Any() ?? false;
        }
    }

    public bool HasCashDatas()
    {
        lock (_lock)
        {
            return ReportData?.CashDatas?.Any() ?? false;
        }
    }

    [ByteOrder(2)]
    public StatData FindStatData(int filterId, int gameTypeId)
    {
        // Reads the raw dictionary without the cache or the lock; returns null when either the
        // game type or the filter's short id is absent.
        return GameTypeDatas.GetValue(gameTypeId)?.GetStatDataByShortId(filterId.GetFilterShortId());
    }
}
