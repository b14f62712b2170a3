/*
 * Builds a tab control of tournament win graphs for all time and the last six, three and one
 * months. Tournament summaries and hand records are split into nested date buckets, then BuildTabs
 * adds one tab per non-empty summary bucket, each with a TournamentsWinGraphViewModel over that
 * bucket's summaries and hands. Large summary sets are bucketed on a background task, with tab
 * building sent back through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using MaterialBrataRo;
using Placeholders;
using Brush = System.Windows.Media.Brush;
using MessageBox = System.Windows.MessageBox;

namespace ZenreVex.DataView
{
    public class TournamentsWinGraphsByPeriod : MaterialTabControl
    {
        private readonly PlayerReportData m_PlayerReportData;
        /// <summary>
        /// The popup style is looked up in application resources only when BuildTabs first reads
        /// it.
        /// </summary>
        private readonly Lazy<Style> m_PopupStyle = new Lazy<Style>(
            () => (Style) Application.Current.FindResource("ManualPopupStyle"));

        /// <summary>
        /// Summary buckets by age; each shorter period holds a subset of the longer one, and
        /// m_TourneyByDateList holds every summary.
        /// </summary>
        private readonly List<PlayerTournamentSummary> m_Last180Days = new List<PlayerTournamentSummary>();
        private readonly List<PlayerTournamentSummary> m_Last30Days = new List<PlayerTournamentSummary>();
        private readonly List<PlayerTournamentSummary> m_Last90Days = new List<PlayerTournamentSummary>();
        private readonly List<PlayerTournamentSummary> m_TourneyByDateList = new List<PlayerTournamentSummary>();
        /// <summary>
        /// Hand records bucketed the same way, with m_TourneysDataTotal holding all of them.
        /// </summary>
        private readonly List<HandRecord> m_TourneysDataLast180 = new List<HandRecord>();
        private readonly List<HandRecord> m_TourneysDataLast30 = new List<HandRecord>();
        private readonly List<HandRecord> m_TourneysDataLast90 = new List<HandRecord>();
        private readonly List<HandRecord> m_TourneysDataTotal = new List<HandRecord>();

        public TournamentsWinGraphsByPeriod(
            PlayerTournamentSummaries playerTournamentSummaries, PlayerReportData playerReportData)
        {
            m_PlayerReportData = playerReportData;

            // Above 20000 summaries the bucketing runs in a task and the constructor returns with
            // no tabs; they appear once the continuation runs BuildTabs through the dispatcher,
            // since WPF items and styles belong to the UI thread.
            if (playerTournamentSummaries.Summaries.Count > 20000)
            {
                Task.Factory.StartNew(() =>
                {
                    CollectSummaries(playerTournamentSummaries);
                }).ContinueWith(task =>
                {
                    return DispatcherHelper.Invoke(
                        () => { BuildTabs(); }, DispatcherPriority.Normal);
                });
            }
            else
            {
                // Smaller sets are bucketed and shown right away on the calling thread.
                CollectSummaries(playerTournamentSummaries);
                BuildTabs();
            }
        }

        private void CollectSummaries(PlayerTournamentSummaries playerTournamentSummaries)
        {
            foreach (var summary in playerTournamentSummaries.GetAllSummariesSorted())
            {
                // Ages are in fractional days: a summary 45.5 days old lands in all time, six
                // months and three months, but not in the month list.
                var daysSincePlayed = (DateTime.Now - summary.DateStart).TotalDays;
                m_TourneyByDateList.Add(summary);
                if (daysSincePlayed < 182)
                {
                    m_Last180Days.Add(summary);
                    if (daysSincePlayed < 92)
                    {
                        m_Last90Days.Add(summary);
                        if (daysSincePlayed < 31)
                        {
                            m_Last30Days.Add(summary);
                        }
                    }
                }
            }

            // Hand records are read under the report's LockObject, so this pass does not overlap
            // other code that takes the same lock.
            lock (m_PlayerReportData.LockObject)
            {
                foreach (var data in m_PlayerReportData.TourneysDatas)
                {
                    // Hand records are aged by Timestamp, summaries by DateStart, against the same
                    // 182, 92 and 31 day limits.
                    var daysSincePlayed = (DateTime.Now - data.Timestamp).TotalDays;
                    m_TourneysDataTotal.Add(data);
                    if (daysSincePlayed < 182)
                    {
                        m_TourneysDataLast180.Add(data);
                        if (daysSincePlayed < 92)
                        {
                            m_TourneysDataLast90.Add(data);
                            if (daysSincePlayed < 31)
                            {
                                m_TourneysDataLast30.Add(data);
                            }
                        }
                    }
                }
            }
        }

        private void BuildTabs()
        {
            // The dark background, the shared popup style and a minimum size of 800 by 600 are set
            // before any tab is added.
            Background = "#2c2c2c".ToBrush();
            Style = m_PopupStyle.Value;
            MinWidth = 800;
            MinHeight = 600;
            
            // Tabs depend only on the summary buckets: a bucket with summaries but no hand records
            // still gets a tab, and with no summaries at all the control has no tabs.
            if (m_TourneyByDateList.Count > 0)
            {
                TournamentsWinGraphViewModel lifeTimeViewModel;
                // One view model instance serves as both the view's DataContext and the
                // LoadingControl's IRequireLoad; assigning it inside the initializer lets both
                // properties share it.
                Items.Add(new TabItem
                {
                    Header = Properties.Common.AllTime,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = (lifeTimeViewModel = new TournamentsWinGraphViewModel(
                                m_TourneyByDateList, m_TourneysDataTotal, ConfigCurrencies.I.MainCurrency, null))
                        },
                        IRequireLoad = lifeTimeViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_Last180Days.Count > 0)
            {
                TournamentsWinGraphViewModel sixMonthsViewModel;
                Items.Add(new TabItem
                {
                    Header = Properties.Common.SixMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = (sixMonthsViewModel = new TournamentsWinGraphViewModel(
                                m_Last180Days, m_TourneysDataLast180, ConfigCurrencies.I.MainCurrency, null))
                        },
                        IRequireLoad = sixMonthsViewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_Last90Days.Count > 0)
            {
                // Same pattern as the tabs above, with the view model built first in a local
                // instead of inside the initializer.
                TournamentsWinGraphViewModel threeMonths =
                    new TournamentsWinGraphViewModel(m_Last90Days, m_TourneysDataLast90, ConfigCurrencies.I.MainCurrency, null);
                Items.Add(new TabItem
                {
                    Header = Properties.Common.ThreeMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = threeMonths
                        },
                        IRequireLoad = threeMonths
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_Last30Days.Count > 0)
            {
                TournamentsWinGraphViewModel month =
                    new TournamentsWinGraphViewModel(m_Last30Days, m_TourneysDataLast30, ConfigCurrencies.I.MainCurrency, null);
                Items.Add(new TabItem
                {
                    Header = Properties.Common.LastMonth,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = month
                        },
                        IRequireLoad = month
                    }.WithMargin(20, 20, 20, 20)
                });
            }
        }
    }
}
