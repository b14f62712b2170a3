/*
 * Builds the list of cash-game sessions for a report date range and keeps it current as hands are
 * auto-imported. The constructor subscribes to hand-import and session-refresh events. GetSessions
 * keeps only cash data inside the date range, groups it into sessions through SessionsHelper and
 * sorts them newest first. Each imported hand is handled off the publishing thread under
 * LockObject. It either extends a session it overlaps or starts a new one added through the
 * dispatcher, and the summary's winnings and total length are updated to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Gurock.SmartInspect;
using Common;
using h2ncoreNet;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class CashSessionsViewModel : SessionsViewModel<CashSessionViewModel, SessionsSummary>
    {
        private readonly PlayersBaseStatsRepository dataBase = Workflow.Get<PlayersBaseStatsRepository>();

        public IPlayersProvider Players;

        public CashSessionsViewModel(PlayerStatisticsData psd, ReportDateRange dateRange, IPlayersProvider players)
            : base(psd, dateRange)
        {
            Players = players;
            // IsEmpty is true when psd, its report data or its cash data is null.
            IsEmpty = psd?.ReportData?.CashDatas == null;

            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandAutoImportedHandler);
            Workflow.EventAggregator.GetEvent<CashSessionRefreshed>().Subscribe(CashSessionRefreshedHandler);
        }

        protected override IEnumerable<CashSessionViewModel> GetSessions(PlayerStatisticsData psd, out SessionsSummary summary)
        {
            if (psd == null)
                throw new ArgumentNullException("psd");

            // LockObject is always taken before psd, so both are held while the cash data is read.
            lock (LockObject)
            {
                lock (psd)
                {
                    if (psd.ReportData?.CashDatas == null)
                    {
                        summary = null;
                        return new List<CashSessionViewModel>();
                    }
                    // The sort key is the negated start ticks, so later sessions come first.
                    return SessionsHelper.GetSessions(psd.ReportData.CashDatas.Where(c => ReportDateRange.Hits(c.Timestamp)), out summary).Select(c => new CashSessionViewModel(c, Players)).ToList().SortBy(c => -c.DateStarts.Ticks);
                }
            }
        }

        protected async override void SelectedSessionChangedHandler(CashSessionViewModel selectedSession)
        {
            if (selectedSession != null && selectedSession.Graph != null)
            {
                // The graph loads before the tab and refresh steps, and only when the session has
                // a graph.
                await selectedSession.Graph?.LoadAsync();

                if (selectedSession.Hands.Tabs.All(h => !h.IsSelected))
                    selectedSession.Hands.Tabs.First().IsSelected = true;

                if (selectedSession.IsRefreshRequired)
                    selectedSession.RefreshCommand.Execute(null);
            }
        }

        private void HandAutoImportedHandler(global::HandModels.HandRecord hand)
        {
            // Task.Run moves the work off the publisher's thread, because the handler waits for
            // loading and then takes LockObject.
            Task.Run(() => HandAutoImportedGlobalHandler(hand));
        }

        public void HandAutoImportedGlobalHandler(global::HandModels.HandRecord hand)
        {
            LogSessions.AutoImport.EnterMethod("CashSessionsViewModel.HandAutoImportedGlobalHandler");
            WaitWhileLoading();

            lock (LockObject)
            {
                // Only Hold'em hands inside the range, or any hand when there is no range, are taken.
                if (hand.PokerGame != PokerGames.Holdem || (ReportDateRange != null && !ReportDateRange.Hits(hand.DatePlayed)))
                {
                    LogSessions.AutoImport.LeaveMethod("CashSessionsViewModel.HandAutoImportedGlobalHandler");
                    return;
                }

                try
                {
                    // The player is the first one from the provider whose nickname is seated in
                    // the hand. A default NicknameRoom means no tracked player played, and the
                    // hand is skipped.
                    NicknameRoom player = Players.GetPlayers().FirstOrDefault(p => hand.FindPlayer(p.Nickname) != null);
                    if (!Equals(player, default(NicknameRoom)))
                    {
                        CashSessionViewModel current = Sessions.FirstOrDefault(h => h.CashSession != null && h.CashSession.OverlapsHand(hand));
                        // With no overlapping session, a new one is built from this single hand
                        // and added through the dispatcher at Background priority.
                        if (current == null)
                            DispatcherHelper.Invoke(() => Sessions.Add(new CashSessionViewModel(new CashSession(global::Placeholders.HandRecord.Create(hand, hand.FindPlayer(player.Nickname), hand.HandId, dataBase)), Players)), DispatcherPriority.Background);
                        else
                        {
                            if (current.CashSession != null)
                            {
                                // The length is read before Add so the summary gains only the
                                // growth. For example, a session growing from 40 to 45 minutes
                                // adds 5 minutes to TotalLength.
                                TimeSpan length = current.CashSession.Length;
                                current.CashSession.Add(hand, player);
                                if (!current.IsRefreshRequired)
                                    current.IsRefreshRequired = true;

                                if (Summary != null)
                                    Summary.TotalLength += current.CashSession.Length - length;
                            }
                        }

                        // Winnings are added for every matched hand, whether it joined an existing
                        // session or started a new one.
                        Summary?.WinningsData.Add(global::Placeholders.HandRecord.Create(hand, hand.FindPlayer(player.Nickname), hand.HandId, dataBase));
                    }
                }
                catch (Exception exc)
                {
                    // Failures are logged as warnings and not rethrown, so LeaveMethod below still
                    // runs.
                    LogSessions.AutoImport.LogExceptionUnique("in CashSessiosViewModel.HandAutoImportedGlobalHandler", exc, null, Level.Warning);
                }
            }

            LogSessions.AutoImport.LeaveMethod("CashSessionsViewModel.HandAutoImportedGlobalHandler");
        }

        private void CashSessionRefreshedHandler(CashSessionViewModel cashSession)
        {
            // Refresh events for sessions not in this list are ignored.
            if (Sessions.Contains(cashSession))
                Summary = Summary;
        }
    }
}
