/*
 * Describes a report period as a set of protobuf-serialized flags and parameters, and turns them
 * into a concrete DateRange on demand. GetDateRange checks the flags in a fixed order and uses the
 * first one that is set. It computes the bounds from the current clock on every call, so the same
 * object yields different ranges as time passes. When no flag is set the range is null, and Hits
 * and Intersects then match everything.
 */
using System;
using ProtoBuf;
using Common;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ReportDateRange : IEquatable<ReportDateRange>
    {
        /// <summary>
        /// Defaults for the rolling options when no count is given: 12 hours and 3 days.
        /// </summary>
        private int _lastHoursCount = 12;
        private int _lastDaysCount = 3;
        private DateTime _dateStarts;
        /// <summary>
        /// Taken when the object is created. DateStarts starts at DateTime.MinValue.
        /// </summary>
        private DateTime _dateEnds = DateTime.Now;

        [ProtoMember(1)]
        public bool AllTime { get; set; }

        [ProtoMember(2)]
        public bool Today { get; set; }

        [ProtoMember(3)]
        public bool Yesterday { get; set; }

        [ProtoMember(4)]
        public bool ThisWeek { get; set; }

        [ProtoMember(5)]
        public bool LastWeek { get; set; }

        [ProtoMember(6)]
        public bool ThisMonth { get; set; }

        [ProtoMember(7)]
        public bool LastMonth { get; set; }

        [ProtoMember(8)]
        public bool ThisYear { get; set; }

        [ProtoMember(9)]
        public bool LastYear { get; set; }

        [ProtoMember(10)]
        public bool IsLastHoursSelected { get; set; }

        [ProtoMember(11)]
        public bool IsLastDaysSelected { get; set; }

        [ProtoMember(12)]
        public bool IsSpecificDatesSelected { get; set; }

        [ProtoMember(13)]
        public int LastHoursCount
        {
            get { return _lastHoursCount; }
            set { _lastHoursCount = value; }
        } 

        [ProtoMember(14)]
        public int LastDaysCount
        {
            get { return _lastDaysCount; }
            set { _lastDaysCount = value; }
        } 

        [ProtoMember(15)]
        public DateTime DateStarts
        {
            get { return _dateStarts; }
            set { _dateStarts = value; }
        }

        [ProtoMember(16)]
        public DateTime DateEnds
        {
            get { return _dateEnds; }
            set { _dateEnds = value; }
        }

        public bool Hits(DateTime date)
        {
            // No selected option means no filtering, so any date hits.
            return GetDateRange()?.Contains(date) ?? true;
        }

        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            var r = GetDateRange();
            if (r == null)
                return true;

            return r.Intersects(dateStart, dateEnd);
        }

        /// <summary>
        /// The order of the checks sets precedence: with Today and AllTime both set, Today wins.
        /// AllTime is checked last, so it applies only when every other flag is off.
        /// </summary>
        public DateRange GetDateRange()
        {
            var now = DateTime.Now;

            if (Today)
                return new DateRange(DateTime.Today, now);

            if (Yesterday)
                return new DateRange(DateTime.Today.AddDays(-1), DateTime.Today);

            if (ThisWeek)
                return new DateRange(now.StartOfWeek(DayOfWeek.Monday), now);

            // LastWeek, LastMonth and LastYear are rolling spans that end now. At Wednesday 15:00,
            // LastWeek starts at 15:00 on the Wednesday before.
            if (LastWeek)
                return new DateRange(now.AddDays(-7), now);

            if (ThisMonth)
                return new DateRange(new DateTime(now.Year, now.Month, 1), now);

            if (LastMonth)
                return new DateRange(now.AddMonths(-1), now);

            if (ThisYear)
                return new DateRange(new DateTime(now.Year, 1, 1), now);

            if (LastYear)
                return new DateRange(now.AddYears(-1), now);

            if (IsLastHoursSelected)
                return new DateRange(now.AddHours(-LastHoursCount), now);

            if (IsLastDaysSelected)
                return new DateRange(now.AddDays(-LastDaysCount), now);

            if (IsSpecificDatesSelected)
            {
                // An end time of midnight, with seconds not checked, is read as a whole day, so
                // the end moves to the next midnight. Choosing the 5th to the 7th therefore covers
                // up to the start of the 8th.
                if(DateEnds.Hour == 0 && DateEnds.Minute == 0)
                    return new DateRange(DateStarts, DateEnds.AddDays(1));

                return new DateRange(DateStarts, DateEnds);
            }

            if (AllTime)
                return new DateRange(DateTime.MinValue, DateTime.MaxValue);

            return null;
        }

        public bool Equals(ReportDateRange other)
        {
            // Compares all sixteen stored fields, including counts and dates whose option is not
            // selected, so two objects that give the same range can still differ.
            return AllTime == other.AllTime &&
                   Today == other.Today &&
                   Yesterday == other.Yesterday &&
                   ThisWeek == other.ThisWeek &&
                   LastWeek == other.LastWeek &&
                   ThisMonth == other.ThisMonth &&
                   LastMonth == other.LastMonth &&
                   ThisYear == other.ThisYear &&
                   LastYear == other.LastYear &&
                   IsLastHoursSelected == other.IsLastHoursSelected &&
                   IsLastDaysSelected == other.IsLastDaysSelected &&
                   IsSpecificDatesSelected == other.IsSpecificDatesSelected &&
                   LastHoursCount == other.LastHoursCount &&
                   LastDaysCount == other.LastDaysCount &&
                   DateStarts == other.DateStarts &&
                   DateEnds == other.DateEnds;
        }
    }
}
