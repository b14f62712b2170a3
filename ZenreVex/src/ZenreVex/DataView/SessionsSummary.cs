#region

using h2ncoreNet;

using System;

using ZenreVex.Config;

#endregion

namespace ZenreVex.DataView
{
    /// <summary>
    /// Contains summary data for a group of sessions.
    /// </summary>
    public class SessionsSummary
    {
        /// <summary>
        /// Detect when first session starts.
        /// </summary>
        public DateTime DateStarts { get; set; }

        /// <summary>
        /// Contains total winnings in all sessions.
        /// </summary>
        public WinningsData WinningsData 
        {
            get { return winningsData; }
            set { winningsData = value; }
        }

        /// <summary>
        /// Winnings start empty in the main currency as read when the summary is created, and later
        /// currency changes do not affect an existing summary.
        /// </summary>
        WinningsData winningsData = new WinningsData(false, ConfigCurrencies.I.MainCurrency);

        /// <summary>
        /// Total duration of all sessions.
        /// </summary>
        public TimeSpan TotalLength { get; set; }
    }
}
