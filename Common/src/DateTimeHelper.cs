using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// The date formats the program writes and reads back (key_value dates, imported_files,
    /// file names), all in the invariant culture.
    /// </summary>
    public static class DateTimeHelper
    {
        public const string Format_yyyy_mm_dd_H_mm_ss = "yyyy-MM-dd H:mm:ss";

        public const string Format_dd_mmmm_yyyy = "dd MMMM yyyy";

        /// <summary>
        /// PostgreSQL to_char format giving text that Parse reads.
        /// </summary>
        public const string SelectPgFormat = "YYYY-MM-DD HH24:MI:SS";

        public static DateTime Parse(string value)
        {
            return DateTime.ParseExact(value, Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture);
        }

        public static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

        public static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

        public static string ToString_FileNameFormat(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture);
        }
    }
}
