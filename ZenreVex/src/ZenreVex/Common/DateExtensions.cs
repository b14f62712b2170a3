using System;
using System.Globalization;

namespace ZenreVex.Common
{
    public static class DateExtensions
    {
        /// <summary>
        /// Tries the full timestamp first, then date only. If both fail, it returns
        /// default(DateTime) instead of throwing. The invariant culture is used, so "/" is always
        /// the separator.
        /// </summary>
        public static DateTime ToDate(this string dateStr)
        {
            DateTime time = default(DateTime);
            if (!DateTime.TryParseExact(dateStr, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                DateTime.TryParseExact(dateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
            }

            return time;
        }

        public static string ToShortDateBy1Year(this DateTime date)
        {
            // Dates at least a year old get the full culture short date. Newer ones show only
            // "day/month", for example 5/3.
            if ((DateTime.Now - date).TotalDays >= 365)
            {
                return date.ToShortDateString();
            }

            return string.Format("{0}/{1}", date.Day, date.Month);
        }

        public static ushort ToDateHash(this DateTime datetime)
        {
            // Packs the year offset times 1000 plus day-of-year. For example, 2015-02-01 gives
            // 5*1000+32 = 5032. The ushort cast wraps once the value passes 65535, which is from
            // year 2075.
            int yearsMinus2010 = (datetime.Year - 2010)*1000;
            return (ushort) (yearsMinus2010 + datetime.DayOfYear);
        }

        public static ushort IncrementDays(this ushort date, ushort daysToincrement)
        {
            // Reads a 9-bit day-of-year field and the year from the higher bits. This differs from
            // the ToDateHash layout, so the two encodings must not be mixed.
            int days = BitHelper.GetBits(date, 9, 0);
            int years2010 = date >> 9;
            days += daysToincrement;

            // Handles only a single rollover and treats every year as 365 days.
            if (days > 365)
            {
                days -= 365;
                ++years2010;
            }

            return (ushort) BitHelper.PushBits(years2010, days, 9);
        }

        public static DateTime ToDateTime(this ushort date)
        {
            // The day field counts from 1, the first of January.
            return new DateTime(2010 + (date >> 9), 1, 1) + new TimeSpan(BitHelper.GetBits(date, 9, 0) - 1, 0, 0, 0);
        }

        public static string GetDaysString(this DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return null;
            }

            double totalDays = (DateTime.Now - date).TotalDays;
            // Thresholds: under 1 day gives "today", under 2 gives "yesterday", under 90 gives
            // rounded days. Older dates give months at 30 days each, for example 120 days gives "4
            // m. ago".
            if (totalDays < 1)
            {
                return "today";
            }

            if (totalDays < 2)
            {
                return "yesterday";
            }

            if (totalDays < 90)
            {
                return Math.Round(totalDays) + " d. ago";
            }

            return Math.Round((DateTime.Now - date).TotalDays/30) + " m. ago";
        }
    }
}
