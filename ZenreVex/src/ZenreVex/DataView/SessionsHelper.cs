/*
 * Splits hand records into cash sessions and tournament results into tournament sessions, starting
 * a new session when the gap since the previous entry reaches the configured break limit. Both
 * methods walk their input once in the given order and either extend the current session or open a
 * new one. Each finished session's length is folded into an out summary; with no input, the
 * summary is null and the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common;

using ZenreVex.Config;
using ZenreVex.DataModel;
using JetBrains.Annotations;
using ZenreVex.Poker;
using ZenreVex.Properties;

using h2ncoreNet;

using Placeholders;

using DateRange = Common.DateRange;

namespace ZenreVex.DataView
{
    /// <summary>
    ///     Contains the logic for building group of sessions.
    /// </summary>
    public class SessionsHelper
    {
        /// <summary>
        ///     Defines the max time between hands that may be included in one session.
        /// </summary>
        public static TimeSpan MaxInactiveIntervalInSession => TimeSpan.FromMinutes(ConfigStatsBuilding.I.MaxBreakDuringSessionMin);

        /// <summary>
        ///     Builds sessions by provided hands.
        /// </summary>
        /// <param name="reportHandDatas">List of hands.</param>
        /// <param name="summary">Summary for all returned sessions.</param>
        public static List<CashSession> GetSessions([NotNull] IEnumerable<HandRecord> reportHandDatas, out SessionsSummary summary)
        {
            if (reportHandDatas == null)
            {
                throw new ArgumentNullException(nameof(reportHandDatas));
            }

            // Empty input returns no sessions and a null summary, so callers must check the
            // summary before using it.
            if (!reportHandDatas.Any())
            {
                summary = null;
                return new List<CashSession>();
            }

            var sessions = new List<CashSession>();

            // The first hand opens the first session, and the summary's start is taken from that
            // session.
            HandRecord previousHandData = reportHandDatas.First();

            var session = new CashSession(previousHandData);

            sessions.Add(session);
            summary = new SessionsSummary
            {
                DateStarts = session.DateStarts,
            };

            foreach (HandRecord handData in reportHandDatas.Skip(1))
            {
                // The gap is measured from the previous hand, not from the session start, and the
                // test is strict: with a 30-minute limit, hands at minutes 0, 20 and 45 form one
                // session, but a hand at 75 opens another because 30 is not less than 30.
                if (handData.Timestamp - previousHandData.Timestamp < MaxInactiveIntervalInSession)
                {
                    session.DateEnds = handData.Timestamp;
                    session.WinningsData.Add(handData);
                    session.HandDatas.Add(handData);
                }
                else
                {
                    // The finished session's length and winnings go into the summary before it is
                    // replaced; the last session is added after the loop.
                    summary.TotalLength += session.Length;
                    summary.WinningsData.Add(session.WinningsData);
                    session = new CashSession(handData);
                    sessions.Add(session);
                }

                previousHandData = handData;
            }

            summary.TotalLength += session.Length;
            summary.WinningsData.Add(session.WinningsData);

            return sessions;
        }

        /// <summary>
        ///     Builds tournament sessions by provided tournaments.
        /// </summary>
        /// <param name="datas">Tournaments that should be split.</param>
        /// <param name="totalSummary">Summary for all returned tournament sessions.</param>
        public static List<TournamentSession> GetTournamentSessions(List<Tuple<PlayerTournamentSummary, TournamentInfo>> datas, out TournamentSessionsSummary totalSummary)
        {
            if (datas == null)
            {
                throw new ArgumentNullException(nameof(datas));
            }

            if (datas.Count == 0)
            {
                totalSummary = null;
                return new List<TournamentSession>();
            }

            var tournamentSessions = new List<TournamentSession>();
            totalSummary = new TournamentSessionsSummary();

            (PlayerTournamentSummary playerTournament, TournamentInfo tournamentInfo) = datas.First(h => h.Item1 != null && h.Item2 != null);
            var tournamentSession = new TournamentSession(playerTournament, tournamentInfo, ConfigCurrencies.I.MainCurrency);
            totalSummary.Add(playerTournament, tournamentInfo, ConfigCurrencies.I.MainCurrency);

            tournamentSessions.Add(tournamentSession);

            foreach ((PlayerTournamentSummary playerTournament2, TournamentInfo tournamentInfo2) in datas.Where(h => h.Item1 != null && h.Item2 != null).Skip(1))
            {
                // A tournament joins the current session if it overlaps the session's range or
                // starts less than the break limit after the session ends, which includes starting
                // before that end.
                if (new DateRange(tournamentSession.DateStarts, tournamentSession.DateEnds).Intersects(playerTournament2.DateStart, playerTournament2.DateEnd) ||
                    (playerTournament2.DateStart - tournamentSession.DateEnds < MaxInactiveIntervalInSession))
                {
                    tournamentSession.Add(playerTournament2, tournamentInfo2);
                }
                else
                {
                    totalSummary.Duration += tournamentSession.Length;
                    tournamentSessions.Add(tournamentSession = new TournamentSession(playerTournament2, tournamentInfo2, ConfigCurrencies.I.MainCurrency));
                }

                // Every tournament, including one that opens a new session, is added to the total
                // summary.
                totalSummary.Add(playerTournament2, tournamentInfo2, ConfigCurrencies.I.MainCurrency);
            }

            if (tournamentSessions.Count > 0)
            {
                // The last session is never closed inside the loop, so its length is added here.
                totalSummary.Duration += tournamentSessions.Last().Length;
            }

            return tournamentSessions;
        }
    }
}
