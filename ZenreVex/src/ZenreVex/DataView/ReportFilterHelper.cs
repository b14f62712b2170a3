using System;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using Common;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Applies a report filter to the hands of one player, taken in time order. Besides the
    /// conditions of the hand itself it follows the current cash session (a gap of more than
    /// SessionsHelper.MaxInactiveIntervalInSession starts a new one) for the session length
    /// condition, and, for tournament hands, checks the tournament info and the rebuys of the
    /// player's summary.
    /// </summary>
    public class ReportFilterHelper
    {
        private readonly ReportFilter _filter;
        private readonly bool _isTourney;
        private readonly PlayerStatisticsData _psd;
        private readonly TournamentInfoRepository _tournamentInfoRepository;
        private readonly bool _hitsAllTournaments;
        private DateTime? _sessionStart;
        private DateTime _previousHandTime;

        public ReportFilterHelper(ReportFilter filter, bool isTourney, PlayerStatisticsData psd)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
            _isTourney = isTourney;
            _psd = psd;
            _hitsAllTournaments = filter.HitsAllTournaments();
            if (isTourney && !_hitsAllTournaments)
                _tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
        }

        /// <summary>
        /// Call once per hand in time order; true when the hand passes the filter.
        /// </summary>
        public bool ProcessReportHandData(HandRecord hand)
        {
            var sessionMinutes = GetCurrentSessionMinutes(hand.Timestamp);

            var handFilter = _filter.ReportHandDataFilter;
            if (!handFilter.Hits(hand))
                return false;

            if (!handFilter.CurrentSessionLengthMinutes.IsZeroToInf && !handFilter.CurrentSessionLengthMinutes.Contains(sessionMinutes))
                return false;

            if (_isTourney && !_hitsAllTournaments)
            {
                var summary = _psd?.TournamentSummaries.GetSummary(hand.TournamentId);
                var info = _tournamentInfoRepository?.Get(hand.TournamentId);
                if (!_filter.HitsTournament(summary, info))
                    return false;
            }

            return true;
        }

        private double GetCurrentSessionMinutes(DateTime handTime)
        {
            if (_sessionStart == null || handTime - _previousHandTime >= SessionsHelper.MaxInactiveIntervalInSession)
                _sessionStart = handTime;

            _previousHandTime = handTime;
            return (handTime - _sessionStart.Value).TotalMinutes;
        }
    }
}
