/*
 * Shifts hand timestamps by a per-room number of hours and caches each room's shift in a
 * dictionary, with every access holding a lock on that dictionary. The static constructor clears
 * the cache whenever the ConfigRooms singleton changes, so a new custom setting takes effect on
 * the next lookup.
 */
using Common;
using Common.CompositeEvents;
using static Common.Workflow;
using ZenreVex.Config;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;

namespace ZenreVex.ParseAndProcess {
    public class TimeShiftHelper {
        public static Dictionary<Rooms, int> _shiftsCache = new Dictionary<Rooms, int>();
        static TimeShiftHelper() {
            EventAggregator.GetEvent<SingletonChanged<ConfigRooms>>().Subscribe(changeEvent => {
                Reset();
            });
        }
        private static void Reset() {
            lock (_shiftsCache) {
                _shiftsCache.Clear();
            }
        }
        public static DateTime GetShifted(DateTime datePlayed, Rooms room) {
            int shift = 0;
            lock (_shiftsCache) {
                if (_shiftsCache.TryGetValue(room, out shift)) {
                    return datePlayed.AddHours(shift);
                }
                // A configured custom shift takes precedence over the default, and the value is
                // kept until the next reset.
                shift = ConfigRooms.Instance.GetCustomTimeShiftHours(room) ?? GetDefaultTimeShift(room);
                _shiftsCache.Add(room, shift);
                return datePlayed.AddHours(shift);
            }
        }
        public static int GetDefaultTimeShift(Rooms room) {
            if (room == Rooms.PokerStars || room == Rooms.IPoker) {
                // Uses the local UTC offset at the time of the first lookup; for example, +2:00
                // gives 2.
                int hhTimeShift = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours.Rounded(0);
                return hhTimeShift;
            }
            return 0;
        }
    }
}
