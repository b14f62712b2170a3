/*
 * Provides a tabbed hand list: the window class, three comparers, a parent view model and a view
 * model for each tab. The parent splits the report's hands into all hands, biggest losses and
 * biggest wins using an IBigPotPolicy, and builds one tab for each list. Each tab sorts its own
 * list through three sort-direction properties, where setting one clears the other two, and then
 * rebuilds its lazy hand collection. Selection flows from a tab's IsSelected to its Selected event
 * to the parent's SelectedTab. Both levels update their colours when the hand-view config changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Data;
using ZenreVex.Config;
using ZenreVex.Properties;
using MaterialBrataRo;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.Controls;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.HandsTabs;
using Common.CompositeEvents;
using static Common.Workflow;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для HandsTabsWindow.xaml
    /// </summary>
    public partial class HandsTabsWindow : MaterialWindow
    {
        public HandsTabsWindow()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Compares by Hand.DatePlayed and reverses the comparison for any SortDirection other than
    /// Descending.
    /// </summary>
    public class HandsInTabDatePlayerSorter : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Both arguments are cast directly, so any object that is not a HandInTabsData throws an
        /// InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {
            var first = (HandInTabsData)x;
            var second = (HandInTabsData)y;
            return SortDirection != ListSortDirection.Descending
                ? second.HandViewProps.Hand.DatePlayed.CompareTo(first.HandViewProps.Hand.DatePlayed)
                : first.HandViewProps.Hand.DatePlayed.CompareTo(second.HandViewProps.Hand.DatePlayed);
        }
    }

    /// <summary>
    /// Same pattern as the date sorter, applied to EvNetWon.
    /// </summary>
    public class HandsInTabEvNetWonSorter : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }

        public int Compare(object x, object y)
        {
            var first = (HandInTabsData)x;
            var second = (HandInTabsData)y;
            return SortDirection != ListSortDirection.Descending
                ? second.EvNetWon.CompareTo(first.EvNetWon)
                : first.EvNetWon.CompareTo(second.EvNetWon);
        }
    }

    /// <summary>
    /// Same pattern as the date sorter, applied to NetWon.
    /// </summary>
    public class HandsInTabNetWonSorter : ICustomSorter
    {
        public ListSortDirection SortDirection { get; set; }

        public int Compare(object x, object y)
        {
            var first = (HandInTabsData)x;
            var second = (HandInTabsData)y;
            return SortDirection != ListSortDirection.Descending
                ? second.NetWon.CompareTo(first.NetWon)
                : first.NetWon.CompareTo(second.NetWon);
        }
    }

    public class HandsTabsViewModel : ObservableObject
    {
        private readonly IFocusedPlayerProvider iFocusedPlayerProvider;
        private readonly IBigPotPolicy iBigPotPolicy;
        private ObservableCollection<HandsTabViewModel> tabs;
        private string background = ConfigHandView.Instance.BackgroundColor;

        private HandsTabViewModel selectedTab;

        public HandsTabsViewModel(List<HandRecord> reportHandDatas, IFocusedPlayerProvider iFocusedPlayerProvider, PlayerStatisticsData psd, IBigPotPolicy iBigPotPolicy = null)
        {
            this.iFocusedPlayerProvider = iFocusedPlayerProvider;
            // Falls back to the pot-size policy when the caller passes no policy.
            this.iBigPotPolicy = iBigPotPolicy ?? new BitPotPolicyByPotSize();

            if (psd != null)
            {
                // Holds psd's monitor while the tabs are built, so other code that locks the same
                // object cannot run during the split.
                lock (psd)
                {
                    Tabs = BuildTabs(reportHandDatas);
                }
            }
            else
            {
                Tabs = BuildTabs(reportHandDatas);
            }
            // The subscription has to come before the first tab is selected. Otherwise the
            // Selected event raised by that tab would not reach OnTabSelected, and SelectedTab
            // would stay null.
            Tabs.ForEach(SubcribeToTab);
            EventAggregator.GetEvent<SingletonChanged<ConfigHandView>>().Subscribe(OnHandViewConfigChanged);
            // BuildTabs always returns three tabs, so First cannot fail. Selecting the first tab
            // sets SelectedTab to "All hands".
            Tabs.First().IsSelected = true;
        }

        public ObservableCollection<HandsTabViewModel> Tabs
        {
            get => tabs;
            set
            {
                tabs = value;
                RaisePropertyChanged();
            }
        }

        public HandsTabViewModel SelectedTab
        {
            get => selectedTab;
            set
            {
                selectedTab = value;
                RaisePropertyChanged();
            }
        }

        public string Background
        {
            get => background;
            set
            {
                background = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Every hand goes into allHands. The big-win test runs first, so a hand that passes both
        /// policy tests lands only in biggestWinners.
        /// </summary>
        private ObservableCollection<HandsTabViewModel> BuildTabs(List<HandRecord> hands)
        {
            var allHands = new List<HandRecord>();
            var biggestWinners = new List<HandRecord>();
            var biggestLosses = new List<HandRecord>();

            foreach (var hand in hands)
            {
                allHands.Add(hand);
                if (iBigPotPolicy.IsBigWin(hand))
                {
                    biggestWinners.Add(hand);
                }
                else if (iBigPotPolicy.IsBigLoss(hand))
                {
                    biggestLosses.Add(hand);
                }
            }

            // Object initializers run after each constructor, so these setters trigger each tab's
            // first sort. They also clear the date direction that the constructor set.
            var tabs = new ObservableCollection<HandsTabViewModel>
            {
                new HandsTabViewModel(Properties.Poker.AllHands, allHands, iFocusedPlayerProvider)
                {
                    // Sorts the all-hands tab by negated timestamp ticks.
                    DatePlayerSortDirection = ListSortDirection.Descending
                },
                new HandsTabViewModel(Properties.Poker.BiggetstLosses, biggestLosses, iFocusedPlayerProvider)
                {
                    NetWonSortDirection = ListSortDirection.Descending
                },
                new HandsTabViewModel(Properties.Poker.BiggestWins, biggestWinners, iFocusedPlayerProvider)
                {
                    NetWonSortDirection = ListSortDirection.Ascending
                },
            };
            return tabs;
        }

        private void SubcribeToTab(HandsTabViewModel tab)
        {
            tab.Selected += OnTabSelected;
        }

        private void OnTabSelected(HandsTabViewModel handsTabViewModel)
        {
            SelectedTab = handsTabViewModel;
        }

        private void OnHandViewConfigChanged(ConfigHandView config)
        {
            Background = config.BackgroundColor;
        }
    }

    /// <summary>
    /// One tab holds its own hand list, which it sorts in place. It exposes that list lazily to the
    /// view and to the replayer.
    /// </summary>
    public class HandsTabViewModel : ObservableObject, IReplayerHandListProvider
    {
        private readonly List<HandRecord> reportHandDatas;
        private readonly IFocusedPlayerProvider iFocusedPlayerProvider;

        /// <summary>
        /// The backing delegate for the Selected event, which has custom accessors.
        /// </summary>
        private Action<HandsTabViewModel> action;
        private string header;
        private string dateTimeForegroundColor = ConfigHandView.Instance.InfoColor;

        private CancellationTokenSource cancellationTokenSource;
        private HandsInTabLazyCollection hands;
        private ListCollectionView handsView;
        private bool isScrolledToUp = true;
        private bool isLoaded;
        private bool isLoading;
        private ListSortDirection? dateSortDirection;
        private ListSortDirection? netWonSortDirection;
        private ListSortDirection? evNetWonSortDirection;
        private ListSortDirection? datePlayerSortDirection;
        private bool isSelected;

        public HandsTabViewModel(string header, List<HandRecord> reportHandDatas, IFocusedPlayerProvider iFocusedPlayerProvider)
        {
            this.reportHandDatas = reportHandDatas;
            this.iFocusedPlayerProvider = iFocusedPlayerProvider;
            Header = header;
            // Set through the field rather than the property, so no sort happens here. Hands stays
            // null until one of the sort-direction setters runs.
            datePlayerSortDirection = ListSortDirection.Descending;
            EventAggregator.GetEvent<SingletonChanged<ConfigHandView>>().Subscribe(OnHandViewConfigChanged);
        }

        public event Action<HandsTabViewModel> Selected
        {
            add => action += value;
            remove => action -= value;
        }

        public string Header
        {
            get => header;
            set
            {
                header = value;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get => cancellationTokenSource;
            set => cancellationTokenSource = value;
        }

        public HandsInTabLazyCollection Hands
        {
            get => hands;
            set
            {
                hands = value;
                RaisePropertyChanged();
            }
        }

        public ListCollectionView HandsView
        {
            get => handsView;
            set
            {
                handsView = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLoaded
        {
            get => isLoaded;
            set
            {
                isLoaded = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                RaisePropertyChanged();
            }
        }

        public string DateTimeForeground
        {
            get => dateTimeForegroundColor;
            set
            {
                dateTimeForegroundColor = value;
                RaisePropertyChanged();
            }
        }

        public ListSortDirection? DateSortDirection
        {
            get => dateSortDirection;
            set
            {
                dateSortDirection = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A non-null value clears the other two directions and resorts the list. Clearing them
        /// with null only stores the value and raises a property change, so the setters do not
        /// recurse.
        /// </summary>
        public ListSortDirection? NetWonSortDirection
        {
            get => netWonSortDirection;
            set
            {
                netWonSortDirection = value;
                RaisePropertyChanged();
                if (value.HasValue)
                {
                    EvNetWonSortDirection = DatePlayerSortDirection = null;
                    switch (value)
                    {
                        case ListSortDirection.Descending:
                            // Descending sorts by AmountWon, and any other direction sorts by its
                            // negation.
                            SortBy(h => h.AmountWon);
                            break;
                        default:
                            SortBy(h => -h.AmountWon);
                            break;
                    }
                }
            }
        }

        public ListSortDirection? EvNetWonSortDirection
        {
            get => evNetWonSortDirection;
            set
            {
                evNetWonSortDirection = value;
                RaisePropertyChanged();
                if (value.HasValue)
                {
                    NetWonSortDirection = DatePlayerSortDirection = null;
                    switch (value)
                    {
                        case ListSortDirection.Descending:
                            // The key is AmountWon plus Profit, and it is negated for any
                            // direction other than Descending.
                            SortBy(h => h.AmountWon + h.Profit);
                            break;
                        default:
                            SortBy(h => -h.AmountWon - h.Profit);
                            break;
                    }
                }
            }
        }

        public ListSortDirection? DatePlayerSortDirection
        {
            get => datePlayerSortDirection;
            set
            {
                datePlayerSortDirection = value;
                RaisePropertyChanged();
                if (value.HasValue)
                {
                    NetWonSortDirection = EvNetWonSortDirection = null;
                    switch (value)
                    {
                        case ListSortDirection.Descending:
                            // Descending uses negated ticks, so later hands come first if SortBy
                            // orders by key ascending.
                            SortBy(h => -h.Timestamp.Ticks);
                            break;
                        default:
                            SortBy(h => h.Timestamp.Ticks);
                            break;
                    }
                }
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Assigning the current value does nothing, so re-selecting a selected tab does
                // not raise Selected again.
                if (isSelected != value)
                {
                    isSelected = value;
                    RaisePropertyChanged();

                    if (value)
                    {
                        OnSelected();
                    }
                    else
                    {
                        OnDeselected();
                    }
                }
            }
        }

        public bool IsScrolledToUp
        {
            get => isScrolledToUp;
            set
            {
                isScrolledToUp = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Reorders reportHandDatas through the SortBy extension and builds a new lazy collection
        /// over it. It then scrolls back to the top, raising a property change only when the flag
        /// actually changes.
        /// </summary>
        private void SortBy(Func<HandRecord, IComparable> orderByPredecate)
        {
            reportHandDatas.SortBy(orderByPredecate);
            Hands = new HandsInTabLazyCollection(reportHandDatas, iFocusedPlayerProvider);
            if (!IsScrolledToUp)
            {
                IsScrolledToUp = true;
            }
        }

        private void OnSelected()
        {
            action?.Invoke(this);
        }

        private void OnDeselected()
        {
            // Only a load in progress is cancelled. The token source is whatever was last assigned
            // to CancellationTokenSource.
            if (IsLoading)
            {
                CancellationTokenSource?.Cancel();
            }
        }

        /// <summary>
        /// Return list of ID of hands in tab
        /// </summary>
        public List<HandIdViewProps> GetReplayerHandList(HandModels.HandRecord hand)
        {
            // Built from reportHandDatas, so the ids follow the tab's current sort order.
            return reportHandDatas.Select(BuildHandIdViewProps).ToList();
        }

        public List<HandViewProps> GetReplayerInitialHands(HandModels.HandRecord hand)
        {
            // Taken from the lazy collection rather than the raw list, so it needs a sort to have
            // run first.
            return Hands.Select(hi=>hi.HandViewProps).ToList();
        }

        private void OnHandViewConfigChanged(ConfigHandView config)
        {
            DateTimeForeground = config.InfoColor;
        }

        private HandIdViewProps BuildHandIdViewProps(HandRecord h)
        {
            // The hand's Sequence becomes the replayer id. The context carries this tab's
            // focused-player provider.
            return new HandIdViewProps()
            {
                HandId = h.Sequence,
                Context = new HandViewContext()
                {
                    IFocusedPlayerProvider = this.iFocusedPlayerProvider,
                }
            };
        }
    }
}
