using System.Linq;
using System.Collections.Generic;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Replaces time-zone abbreviations in the text with numeric offsets.
    /// </summary>
    public class TimeZoneHelper
    {
        private static readonly Dictionary<string, string> _timeZoneAbbrDict = new Dictionary<string, string>()
        {
            {"UTC", "+0:00"},
            {"HST", "-10:00"},
            {"AKT", "-09:00"},
            {"PT", "-08:00"},
            {"MT", "-07:00"},
            {"CT", "-06:00"},
            {"ET", "-05:00"},
            {"AT", "-04:00"},
            {"NT", "-03:00"},
            {"ART", "-02:00"},
            {"BRT", "-01:00"},
            {"WET", "+0:00"},
            {"CET", "+01:00"},
            {"EET", "+02:00"},
            {"MSK", "+04:00"},
            {"IST", "+04:30"},
            {"CCT", "+08:00"},
            {"JST", "+09:00"},
            {"AWST", "+08:00"},
            {"ACST", "+09:30"},
            {"AEST", "+10:00"},
            {"NZT", "+12"},
        };
        public static string ReplaceTimeZoneAbbr(string dateStr)
        {
            // Replace works on plain substrings, so short keys such as "AT",
            // "CT" or "ET" could also match inside longer ones like "ACST" or "CET". Longer keys
            // are therefore replaced first.
            return _timeZoneAbbrDict.OrderByDescending(k => k.Key.Length).Aggregate(dateStr, (h, k) => h.Replace(k.Key, k.Value));
        }
    }
}
