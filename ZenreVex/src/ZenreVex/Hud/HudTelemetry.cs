/*
 * Builds usage statistics from the tables a player has opened. A static list of PlayedTable
 * entries grows when a table opens, and an entry gets an end time when its table closes.
 * GetProperties turns the list into named string values. TableTelemetryData takes a table's game
 * format from a hand and derives the GameTypesRange and LimitInfo views that the statistics use.
 * The time-weighted statistics cut the timeline at every table start and end through
 * GetKeyDateRanges, and credit each slice's duration to what is open at the slice's start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HandModels;
using App.Hud.Display;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class TableTelemetryData
    {
        public Rooms Room;
        
        public bool IsLimit;
        public bool IsNoLimit;
        public bool IsPotLimit;
        public bool IsCap;
        
        public int TableSize;
        public bool IsTourney;
        public bool IsZoom;

        public int BuyInInCents; //for tournaments
        public int BigBlindInCents; //for limit cash games

        public bool HasStraddlePoster;

        public PokerGames PokerGame;

        public GameTypesRange GameTypesRange
        {
            get
            {
                // PlayersInHandRange is pinned to TableSize at both ends, so a 6-seat table gives
                // the range 6..6. IsTexasHoldem is set only for PokerGames.NoLimitHoldemCash.
                return new GameTypesRange
                {
                    IsTexasHoldem = PokerGame == PokerGames.NoLimitHoldemCash,
                    IsOmaha = PokerGame == PokerGames.Omaha,
                    IsOmahaFive = PokerGame == PokerGames.OmahaFiveHoldemCash,
                    PokerGame = PokerGame,
                    IsNoLimit = IsNoLimit,
                    IsLimit = IsLimit,
                    IsPotLimit = IsPotLimit,
                    IsCash = IsTourney == false,
                    IsTourney = IsTourney,
                    IsZoom = IsZoom,
                    IsCap = IsCap,
                    HasStraddlePoster = HasStraddlePoster,
                    IsNoLimitOrPotLimit = IsNoLimit || IsPotLimit,
                    PlayersInHandRange = new Common.Range(TableSize, TableSize)
                };
            }
        }

        public LimitInfo LimitInfo
        {
            get
            {
                return new LimitInfo
                {
                    IsTourney = IsTourney,
                    IsLimitCash = IsLimit && IsTourney == false,
                    IsNoLimitCash = IsNoLimit && IsTourney == false,
                    BuyInInCents = BuyInInCents,
                    BbInCents = BigBlindInCents
                };
            }
        }

        /// <summary>
        /// Unset Origin flags count as false, so a hand with neither the limit nor the pot-limit
        /// flag set is no-limit. Amounts are scaled to cents and truncated by the int cast, so a
        /// BuyIn of 2.155 gives 215. BigBlindInCents is filled for every cash game, and a tourney
        /// without TournamentInfo gets a buy-in of 0.
        /// </summary>
        public static TableTelemetryData FromHand(HandRecord hand)
        {
            return new TableTelemetryData()
            {
                IsLimit = hand.Origin.IsLimit == true,
                IsNoLimit = hand.Origin.IsPotLimit != true && hand.Origin.IsLimit != true,
                IsPotLimit = hand.Origin.IsPotLimit == true,
                IsCap = hand.Origin.IsCap == true,
                PokerGame = hand.PokerGame,
                TableSize = hand.TableSize,
                IsTourney = hand.Origin.IsTourney == true,
                IsZoom = hand.IsZoom,
                BuyInInCents = (hand.Origin.IsTourney == true && hand.TournamentInfo != null) ? (int)(hand.TournamentInfo.BuyIn * 100) : 0,
                BigBlindInCents = hand.Origin.IsTourney == true ? 0 : (int)(hand.BigBlindAmount * 100),
                Room = hand.Room
            };
        }
    }

    public class HudTelemetry
    {
        public static List<PlayedTable> PlayedTables = new List<PlayedTable>();

        public static void OnTableOpened(HandRecord hand, IntPtr hwnd)
        {
            // A handle already in the list is ignored, so reopening the same handle keeps the
            // first entry with its start time and telemetry.
            if (PlayedTables.Contains(v => v.Hwnd == hwnd) == false)
                PlayedTables.Add(new PlayedTable
                {
                    StartTime = DateTime.Now,
                    Telemetry = TableTelemetryData.FromHand(hand),
                    Hwnd = hwnd
                });
        }

        public static void OnTableClosed(IntPtr hwnd)
        {
            // Only the first entry with this handle is stamped, and an unknown handle is ignored.
            var table = PlayedTables.FirstOrDefault(v => v.Hwnd == hwnd);
            if (table != null)
                table.EndTime = DateTime.Now;
        }

        public static Dictionary<string, string> GetProperties()
        {
            // Returns null when no tables were played, before any statistic runs on an empty list.
            // Each value is turned into a string with ToString, and null values stay null.
            if (PlayedTables.Count == 0)
                return null;
            return new Dictionary<string, object>
            {
                { "Max limit", GetMaxLimit() },
                { "Max tables count", GetMaxTablesCount() },
                { "Most often tables count", GetMostOftenTablesCount() },
                { "Main room", GetMainRoom() },
                { "Is mixing rooms", IsMixingRooms() },
                { "Rooms played", GetRoomsPlayedString() },
                { "Most active game type", GetMostActiveGametype() },
                { "Played game types", GetGameTypesString() },
                { "Plays full ring", PlayedTables.Any(v => v.Telemetry.TableSize >= 9) },
                { "Plays 3max", PlayedTables.Any(v => v.Telemetry.TableSize == 3) },
                { "Plays pot limit", PlayedTables.Any(v => v.Telemetry.IsPotLimit) },
                { "Plays zoom", PlayedTables.Any(v => v.Telemetry.IsZoom) },
                { "Plays limit trny", PlayedTables.Any(v => v.Telemetry.IsLimit && v.Telemetry.IsTourney ) },
                { "Plays zoom trny", PlayedTables.Any(v => v.Telemetry.IsZoom && v.Telemetry.IsTourney ) }
            }.ToDictionary(v => v.Key, v => v.Value?.ToString());
        }

        public static LimitInfo GetMaxLimit()
        {
            return PlayedTables.Select(v => v.Telemetry.LimitInfo).FirstWithMaxValue(v => v);
        }

        public static int GetMaxTablesCount()
        {
            int max = 0;
            // The open-table count can only rise when a table starts, so checking it at each start
            // time finds the peak. For example, A 10:00–10:30, B 10:10–open and C 10:20–10:25 give
            // 3 at C's start.
            foreach (var value in PlayedTables)
                max = Math.Max(max, PlayedTables.Count(v => v.IsOpenAt(value.StartTime)));
            return max;
        }

        public static int GetMostOftenTablesCount() //in other words - how many tables the player played most of all - in terms of time
        {
            // The open-table count is constant within each slice between consecutive key times and
            // is read at the slice's start. Durations are summed per count, and the count with the
            // most time wins. For example, A 10:00–10:30 and B 10:10–10:20 give 1 table for 20
            // minutes and 2 tables for 10 minutes, so the result is 1.
            var keyDateRanges = GetKeyDateRanges();
            var dictionary = new Dictionary<int, TimeSpan>();
            foreach (var value in keyDateRanges)
            {
                var tablesCount = PlayedTables.Count(v => v.IsOpenAt(value.StartDate));
                if (dictionary.ContainsKey(tablesCount) == false)
                    dictionary.Add(tablesCount, value.TimeSpan);
                else
                    dictionary[tablesCount] += (TimeSpan)value.TimeSpan;
            }

            return dictionary.FirstWithMaxValue(v => v.Value).Key;
        }

        public static Rooms GetMainRoom()
        {
            var keyDateRanges = GetKeyDateRanges();
            var dictionary = new Dictionary<Rooms, TimeSpan>();
            foreach (var value in keyDateRanges)
            {
                var openedTables = OpenedTables(value.StartDate);
                // A room is credited once per slice however many of its tables are open, and rooms
                // open at the same time are all credited for that slice.
                foreach (var openedRoom in openedTables.Select(v => v.Telemetry.Room).Distinct())
                {
                    if (dictionary.ContainsKey(openedRoom) == false)
                        dictionary.Add(openedRoom, value.TimeSpan);
                    else
                        dictionary[openedRoom] += (TimeSpan)value.TimeSpan;
                }
            }
            return dictionary.FirstWithMaxValue(v => v.Value).Key;
        }

        public static bool IsMixingRooms()
        {
            // True when two rooms were ever played, even at different times.
            return PlayedTables.Select(v => v.Telemetry.Room).Distinct().CountAtLeast(2);
        }

        public static string GetRoomsPlayedString()
        {
            var list = PlayedTables.Select(v => v.Telemetry.Room).Distinct().ToList();
            // Sorts by the enum's value order, not by name.
            list.Sort();
            return list.AggregateToStr(v => v.ToString(), "; ");
        }

        public static GameTypeProfile GetMostActiveGametype()
        {
            var keyDateRanges = GetKeyDateRanges();
            var dictionary = new Dictionary<GameTypeProfile, TimeSpan>();
            var allGameTypes = ConfigGameTypes.I.Default().GameTypeProfiles.ToList();
            foreach (var value in keyDateRanges)
            {
                var playedGameTypes = new List<int>();
                foreach (var openedTable in OpenedTables(value.StartDate).Select(v => v.Telemetry))
                {
                    // Each open table maps to the first default profile whose range contains the
                    // table's range. A profile is credited at most once per slice, and tables that
                    // match no profile add nothing.
                    var res = allGameTypes.FirstOrDefault(v => openedTable.GameTypesRange.IsSubtypeOf(v.GameTypesRange));
                    if (res != null && playedGameTypes.Contains(res.Id) == false){
                        playedGameTypes.Add(res.Id);
                        if (dictionary.ContainsKey(res) == false)
                            dictionary.Add(res, value.TimeSpan);
                        else
                            dictionary[res] += (TimeSpan)value.TimeSpan;
                    }
                }
            }
            return dictionary.FirstWithMaxValue(v => v.Value).Key;
        }

        public static string GetGameTypesString()
        {
            var allGameTypes = ConfigGameTypes.I.Default().GameTypeProfiles.ToList();
            // Applies the same first-matching-profile rule to every table ever played, dropping
            // tables with no match and duplicate Ids before sorting by Id.
            var playedGameTypes = PlayedTables.Select(v => allGameTypes.FirstOrDefault(a => v.Telemetry.GameTypesRange.IsSubtypeOf(a.GameTypesRange))).Where(v => v != null).DistinctBy(v => v.Id, v=> v.Id).ToList();
            playedGameTypes.Sort(new ComparerLamda<GameTypeProfile>(v=>v.Id, v=>v.Id, true));
            return playedGameTypes.AggregateToStr(v=> v.Name, "; ");
        }

        public static List<DateRange> GetKeyDateRanges()
        {
            // Tables still open have a default EndTime earlier than StartTime, so their end is
            // taken as the current time. Union drops repeated times, so no slice has zero length.
            // Sorted times t0..tn give n slices, and fewer than two distinct times give none.
            var valuesSet = PlayedTables.Select(v => v.StartTime).Union(PlayedTables.Select(v => v.EndTime < v.StartTime ? DateTime.Now : v.EndTime)).ToList();
            valuesSet.Sort();
            var list = new List<DateRange>();
            for (int i = 0; i < valuesSet.Count - 1; i++)
                list.Add(new DateRange{StartDate = valuesSet[i], EndDate = valuesSet[i+1]});
            return list;
        }

        public static IEnumerable<PlayedTable> OpenedTables(DateTime dateTime)
        {
            // The filter is lazy, so it is re-evaluated against the list each time it is
            // enumerated.
            return PlayedTables.Where(v => v.IsOpenAt(dateTime));
        }
    }
}
