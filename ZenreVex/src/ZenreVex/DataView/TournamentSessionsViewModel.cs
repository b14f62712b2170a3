/*
 * Builds the list of tournament sessions shown for a player's statistics within a report date
 * range, and flags when newly auto-imported hands make that list stale. GetSessions snapshots the
 * tournament summaries and keeps those whose dates intersect the range. It pairs each with its
 * tournament info and hands them to SessionsHelper, which forms sessions and a summary. The
 * auto-import handler and GetSessions share LockObject, so a flag check never interleaves with a
 * rebuild. RefreshCommand clears the flag and calls Load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Poker;
using HandModels;
using Gurock.SmartInspect;
using Tuple = System.Tuple;

namespace ZenreVex.DataView
{
    public class TournamentSessionsViewModel : SessionsViewModel<TournamentSessionViewModel, TournamentSessionsSummary>
    {
        /// <summary>
        /// Looked up once per instance; GetSessions waits for it to finish loading before calling
        /// Get on it.
        /// </summary>
        private TournamentInfoRepository _tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();


        public IPlayersProvider Players;

        private bool _isRefreshRequired;

        /// <summary>
        /// Set by the auto-import handler and cleared by Refresh; raising the change lets the view
        /// show that reloading is needed.
        /// </summary>
        public bool IsRefreshRequired
        {
            get { return _isRefreshRequired; }
            set
            {
                _isRefreshRequired = value;
                RaisePropertyChanged("IsRefreshRequired");
            }
        }

        private ICommand _refreshCommand;

        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
            set { _refreshCommand = value; }
        }

        public TournamentSessionsViewModel(PlayerStatisticsData psd, ReportDateRange dateRange, IPlayersProvider players) : base(psd, dateRange)
        {
            Players = players;

            // True when psd is null or has no tournament summaries.
            IsEmpty = psd?.TournamentSummaries?.Summaries == null;

            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandAutoImportedGlobalHandler);

            RefreshCommand = new RelayCommand(Refresh);
        }

        protected override IEnumerable<TournamentSessionViewModel> GetSessions(PlayerStatisticsData psd, out TournamentSessionsSummary summary)
        {
            if (psd == null)
            {
                throw new ArgumentNullException(nameof(psd));
            }

            lock (LockObject)
            {
                // Blocks until the repository has loaded, so the Get calls below run against
                // loaded data.
                _tournamentInfoRepository.WaitUntilLoaded();

                List<PlayerTournamentSummary> tournamentSummaries = null;
                
                // Only the sorted snapshot is taken under psd's lock; filtering and session
                // building run after it is released.
                lock (psd)
                {
                    if (psd.TournamentSummaries?.Summaries == null)
                    {
                        summary = null;
                        return new List<TournamentSessionViewModel>();
                    }

                    // Reached only when summaries exist, so the empty-case early return above is
                    // the only path that sets summary to null.
                    tournamentSummaries = psd.TournamentSummaries.GetAllSummariesSorted();
                }

                // Each in-range summary is paired with the info for its TournamentId. The key is
                // negated start ticks, so starts at ticks 200 and 100 give keys -200 and -100, and
                // an ascending sort lists the later one first.
                return SessionsHelper
                    .GetTournamentSessions(
                        tournamentSummaries
                            .Where(x => ReportDateRange.Intersects(x.DateStart, x.DateEnd))
                            .Select(x => Tuple.Create(x, _tournamentInfoRepository.Get(x.TournamentId)))
                            .ToList(),
                        out summary
                    )
                    .Select(x => new TournamentSessionViewModel(x, Psd, Players))
                    .ToList()
                    .SortBy(x => (IComparable)(-x.DateStarts.Ticks));
            }
        }

        private void HandAutoImportedGlobalHandler(HandRecord h)
        {
            LogSessions.AutoImport.EnterMethod("TournamentSessionsViewModel.HandAutoImportedGlobalHandler");
            
            lock (LockObject)
            {
                // Hands that are not tournament hands, or fall outside the range, cannot change
                // this list.
                if (!h.IsTournament || !ReportDateRange.Hits(h.DatePlayed))
                {
                    LogSessions.AutoImport.LeaveMethod("TournamentSessionsViewModel.HandAutoImportedGlobalHandler");
                    return;
                }
                
                // FirstOrDefault yields default(NicknameRoom) when no listed player's nickname is
                // found in the hand. The flag is set only when some player matches; no reload
                // happens here.
                if (!Equals(Players.GetPlayers().FirstOrDefault(x => h.FindPlayer(x.Nickname) != null), default(NicknameRoom)))
                {
                    IsRefreshRequired = true;
                }
            }

            LogSessions.AutoImport.LeaveMethod("TournamentSessionsViewModel.HandAutoImportedGlobalHandler");
        }

        private async void Refresh()
        {
            // Cleared before the await, so a matching hand arriving during Load sets the flag
            // again.
            IsRefreshRequired = false;

            await Load();
        }
    }
}
