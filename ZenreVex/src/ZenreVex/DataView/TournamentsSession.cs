/*
 * Groups tournament summaries into one session. The constructor seeds a session from one summary;
 * Add widens the date range, appends a report row, adds to the win data and sums rebuys.
 * OverlapsHand tells whether a hand's play time lies inside the range or within
 * SessionsHelper.MaxInactiveIntervalInSession of either end. TournamentSessionsSummary only
 * accumulates win data, and nothing here sets its Duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using PlayerStatisticsData = ZenreVex.DataModel.PlayerStatisticsData;


namespace ZenreVex.DataView;

public class TournamentSession
{
  public DateTime                       DateStarts  { get; set; }
  public DateTime                       DateEnds    { get; set; }
  /// <summary>
  /// Zero when the end is not after the start, so Length is never negative.
  /// </summary>
  public TimeSpan                       Length      { get => DateEnds > DateStarts ? DateEnds - DateStarts : TimeSpan.Zero; }
  public List<LastTournamentsReportRow> Tournaments { get; set; }
  public TournamentsWinData             WinData     { get; set; }
  public Currencies                     Currency    { get; set; }
  public int                            RebuysCount { get; set; }

  public TournamentSession(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
  {
    DateStarts      = summary.DateStart;
    DateEnds        = summary.DateEnd > summary.DateStart ? summary.DateEnd : summary.DateStart;
    Tournaments     = new List<LastTournamentsReportRow>(){ new LastTournamentsReportRow(summary, info, currency) };
    // The value returned by Add becomes WinData. Later calls to the session's Add then add to that
    // object in place.
    WinData         = new TournamentsWinData().Add(summary, info, currency);
    Currency        = currency;
    RebuysCount     = summary.RebuysCount;
  }

  public void Add(PlayerTournamentSummary summary, TournamentInfo info)
  {
    // Widens the range only: a range of 12:00–14:00 plus a tournament from 11:00 to 12:30 gives
    // 11:00–14:00.
    DateEnds = DateTimeHelper.Max(summary.DateEnd, DateEnds);
    DateStarts = DateTimeHelper.Min(summary.DateStart, DateStarts);
    // Every row uses the session's currency, fixed at construction, not one passed per summary.
    Tournaments.Add(new LastTournamentsReportRow(summary, info, Currency));

    WinData.Add(summary, info, Currency);

    RebuysCount += summary.RebuysCount;
  }

  public bool OverlapsHand(HandModels.HandRecord hand)
  {
    // Both gap tests are strict: with a 30-minute interval, a hand 20 minutes after DateEnds
    // matches, but one exactly 30 minutes after does not.
    return new DateRange(DateStarts, DateEnds).Contains(hand.DatePlayed) ||
           (hand.DatePlayed > DateEnds   && hand.DatePlayed - DateEnds   < SessionsHelper.MaxInactiveIntervalInSession) ||
           (hand.DatePlayed < DateStarts && DateStarts - hand.DatePlayed < SessionsHelper.MaxInactiveIntervalInSession);
  }
}

public class TournamentSessionsSummary
{
  public TimeSpan           Duration { get; set; }
  public TournamentsWinData WinData  { get; set; } = new TournamentsWinData();

  /// <summary>
  /// Returns this so that calls can be chained.
  /// </summary>
  public TournamentSessionsSummary Add(PlayerTournamentSummary summary, TournamentInfo info, Currencies currency)
  {
    WinData.Add(summary, info, currency);

    return this;
  }
}
