/*
 * A WPF view model for one tournament session. FillData copies the session's dates, win data,
 * rebuy count and currency into change-notifying properties, and wraps the session's tournaments
 * in an observable collection and a ListCollectionView. It also builds a win graph whose loader
 * filters the hand records in psd down to the session's tournament ids. Selecting a tournament
 * replaces Hands with a HandsTabsViewModel built over that tournament's hand records. The refresh
 * command can run only while IsRefreshRequired is true; it clears the flag, repeats FillData on
 * the same session and awaits the new graph's LoadAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Poker;
using PlayerStatisticsData = ZenreVex.DataModel.PlayerStatisticsData;

namespace ZenreVex.DataView;

public class TournamentSessionViewModel : ObservableObject
{
  private TournamentSession             m_session;
  private PlayerStatisticsData          m_psd;
  private IPlayersProvider            m_players;
  private DateTime                      m_dateStarts;
  private DateTime                      m_dateEnds;
  private TimeSpan                      m_length;
  private TournamentsWinData            m_winningsData;
  private Currencies                    m_currency;
  private ObservableCollection<LastTournamentsReportRow> m_tournaments;
  private System.Windows.Data.ListCollectionView         m_tournamentsView;
  private TournamentsWinData            m_summaryData;
  private int                           m_totalRebuysCount;
  private int                           m_tournamentsCount;
  private TournamentsWinGraphViewModel  m_graph;
  private HandsTabsViewModel            m_hands;
  private LastTournamentsReportRow      m_selectedTournament;
  private bool                          m_isRefreshRequired;
  private System.Windows.Input.ICommand m_refreshCommand;

  /// <summary>
  /// These three raise no change notification, unlike the properties below; the refresh command
  /// reads them back to rebuild everything.
  /// </summary>
  public TournamentSession            Session { get => m_session; set => m_session = value; }
  public PlayerStatisticsData         Psd     { get => m_psd;     set => m_psd     = value; }
  public IPlayersProvider             Players { get => m_players; set => m_players = value; }

  public TournamentSessionViewModel(TournamentSession session, PlayerStatisticsData psd,
                                    IPlayersProvider players)
  {
    FillData(session, psd, players);

    // IsRefreshRequired decides whether the command can execute, so the command starts disabled
    // because the flag is false.
    RefreshCommand = new RelayCommand(_api_RefreshCommand, _api_IsRefreshRequired);
  }

  private void FillData(TournamentSession session, PlayerStatisticsData psd,
                        IPlayersProvider players)
  {
    Session = session;
    Psd     = psd;
    Players = players;

    DateStarts        = session.DateStarts;
    // Clamps the end so it is never before the start: a start of 10:00 with an end of 09:30 shows
    // 10:00 for both.
    DateEnds          = session.DateEnds > session.DateStarts ? session.DateEnds : session.DateStarts;
    WinningsData      = session.WinData;
    Length            = session.Length;
    // The graph gets the summaries and currency now, but the delegate reads session and psd only
    // when it is called, so it sees the data as it stands at that time.
    Graph             = new TournamentsWinGraphViewModel(session.Tournaments
                        .Select(t => t.Summary)
                        .ToList(), null, session.Currency,
                        () =>
                        {
                          // Holds the psd lock while reading its report data, so this read cannot
                          // overlap other code that locks the same psd instance.
                          lock (psd)
                          {
                            // A set of ids keeps each lookup constant-time, and duplicate
                            // tournament ids collapse into one entry.
                            HashSet<long> ids = session.Tournaments.Select(r => r.TournamentInfo.Id).ToHashSet();
                            return psd.ReportData.TourneysDatas.Where(d => ids.Contains(d.TournamentId)).ToList();
                          }
                        });
    Tournaments       = new ObservableCollection<LastTournamentsReportRow>(session.Tournaments);
    // The view wraps the new collection, so every FillData replaces both the collection and the
    // view rather than editing the old ones.
    TournamentsView   = new System.Windows.Data.ListCollectionView(Tournaments);
    // The count is taken once here and is not updated if Tournaments changes later.
    TournamentsCount  = Tournaments.Count;
    // Summary and WinningsData refer to the same session.WinData object.
    Summary           = session.WinData;
    TotalRebuysCount  = session.RebuysCount;
    Currency          = session.Currency;
  }

  public DateTime DateStarts
  {
    get => m_dateStarts;
    set { m_dateStarts = value; RaisePropertyChanged(nameof(DateStarts)); }
  }

  public DateTime DateEnds
  {
    get => m_dateEnds;
    set { m_dateEnds = value; RaisePropertyChanged(nameof(DateEnds)); }
  }

  public TimeSpan Length
  {
    get => m_length;
    set { m_length = value; RaisePropertyChanged(nameof(Length)); }
  }

  public TournamentsWinData WinningsData
  {
    get => m_winningsData;
    set { m_winningsData = value; RaisePropertyChanged(nameof(WinningsData)); }
  }

  public Currencies Currency
  {
    get => m_currency;
    set { m_currency = value; RaisePropertyChanged(nameof(Currency)); }
  }

  public ObservableCollection<LastTournamentsReportRow> Tournaments
  {
    get => m_tournaments;
    set { m_tournaments = value; RaisePropertyChanged(nameof(Tournaments)); }
  }

  public System.Windows.Data.ListCollectionView TournamentsView
  {
    get => m_tournamentsView;
    set { m_tournamentsView = value; RaisePropertyChanged(nameof(TournamentsView)); }
  }

  public TournamentsWinData Summary
  {
    get => m_summaryData;
    set { m_summaryData = value; RaisePropertyChanged(nameof(Summary)); }
  }

  public int TotalRebuysCount
  {
    get => m_totalRebuysCount;
    set { m_totalRebuysCount = value; RaisePropertyChanged(nameof(TotalRebuysCount)); }
  }

  public int TournamentsCount
  {
    get => m_tournamentsCount;
    set { m_tournamentsCount = value; RaisePropertyChanged(nameof(TournamentsCount)); }
  }

  public TournamentsWinGraphViewModel Graph
  {
    get => m_graph;
    set { m_graph = value; RaisePropertyChanged(nameof(Graph)); }
  }

  public HandsTabsViewModel Hands
  {
    get => m_hands;
    set { m_hands = value; RaisePropertyChanged(nameof(Hands)); }
  }

  public LastTournamentsReportRow SelectedTournament
  {
    get => m_selectedTournament;
    set
    {
      m_selectedTournament = value;

      RaisePropertyChanged(nameof(SelectedTournament));

      // A null selection leaves Hands showing the previously selected tournament.
      if(value != null)
      {
        // When ReportData is null, hands is null and the hands view model receives a null list.
        // Otherwise the query is lazy until ToList runs on the next line.
        IEnumerable<Placeholders.HandRecord> hands = Psd.ReportData?.TourneysDatas.Where(d => d.TournamentId == value.TournamentInfo.Id);

        Hands = new HandsTabsViewModel(((hands != null) ? hands.ToList() : null), new FirstHitePlayerProvider(Players), Psd, new BigPotPolicyTournaments());
      }
    }
  }

  public bool IsRefreshRequired
  {
    get => m_isRefreshRequired;
    set
    {
      m_isRefreshRequired = value;

      RaisePropertyChanged(nameof(IsRefreshRequired));
    }
  }

  public System.Windows.Input.ICommand RefreshCommand { get => m_refreshCommand; set => m_refreshCommand = value; }

  /// <summary>
  /// Because it is async void, the command returns to its invoker at the await, and exceptions from
  /// LoadAsync are not passed back to that invoker.
  /// </summary>
  private async void _api_RefreshCommand()
  {
    // The flag is cleared before rebuilding, so the command stays disabled until something sets
    // the flag again.
    IsRefreshRequired = false;

    // Rebuilds from the same Session object, so tournaments added to it through Add since the last
    // fill appear. SelectedTournament and Hands are left as they were.
    FillData(Session, Psd, Players);

    if(Graph != null)
        await Graph.LoadAsync();
  }

  private bool _api_IsRefreshRequired() => IsRefreshRequired;
}
