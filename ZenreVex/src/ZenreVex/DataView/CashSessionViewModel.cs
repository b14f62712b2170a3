/*
 * Holds the on-screen state of one cash session: its dates, length and winnings, a win graph built
 * over its hand data, and a hands tab built from the list returned by HandDatasCloned. The refresh
 * command can run only while IsRefreshRequired is true. Running it clears that flag, rebuilds
 * every derived property from the same CashSession, waits for the new graph to load, then
 * publishes CashSessionRefreshed with this instance.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView
{
    public class CashSessionViewModel : ObservableObject
    {
        private IPlayersProvider _Players;
        private CashSession _CashSession;
        private DateTime _DateStarts;
        private DateTime _DateEnds;
        private TimeSpan _Length;
        private WinningsData _WinningData;
        private WinGraphReportViewModel _Graph;
        private HandsTabsViewModel _Hands;
        private bool _IsRefreshRequired;
        private ICommand _RefreshCommand;

        public IPlayersProvider Players
        {
            get => this._Players;
            private set => this._Players = value;
        }

        public CashSession CashSession
        {
            get => this._CashSession;
            private set => this._CashSession = value;
        }

        /// <summary>
        /// Players must be assigned before LoadCashSession, because the hands tab's focused-player
        /// provider is built from this.Players rather than from the parameter.
        /// </summary>
        public CashSessionViewModel(CashSession cashSession, IPlayersProvider players)
        {
            this.Players = players;
            this.LoadCashSession(cashSession, players);
            this.RefreshCommand = (ICommand) new RelayCommand(new Action(this.Refresh), new Func<bool>(this.CanRefresh));
        }

        /// <summary>
        /// Called by the constructor and again by Refresh, and each call replaces Graph and Hands
        /// with new instances instead of updating the old ones.
        /// </summary>
        private void LoadCashSession(CashSession cashSession, IPlayersProvider players)
        {
            this.CashSession = cashSession;
            this.Graph = new WinGraphReportViewModel(cashSession.HandDatas, false);
            this.DateStarts = cashSession.DateStarts;
            this.DateEnds = cashSession.DateEnds;
            this.WinningsData = cashSession.WinningsData;
            // Derived by subtraction, so a session from 20:00 to 22:30 gives 02:30:00. If DateEnds
            // were earlier than DateStarts, the TimeSpan would be negative.
            this.Length = cashSession.DateEnds - cashSession.DateStarts;
            // The graph and the hands tab get their hand data through different calls: HandDatas
            // for the graph and HandDatasCloned for the tabs.
            this.Hands = new HandsTabsViewModel(cashSession.HandDatasCloned(), (IFocusedPlayerProvider) new FirstHitePlayerProvider(this.Players), null, null);
        }

        public DateTime DateStarts
        {
            get => this._DateStarts;
            set
            {
                this._DateStarts = value;
                this.RaisePropertyChanged(nameof(DateStarts));
            }
        }

        public DateTime DateEnds
        {
            get => this._DateEnds;
            set
            {
                this._DateEnds = value;
                this.RaisePropertyChanged(nameof(DateEnds));
            }
        }

        public TimeSpan Length
        {
            get => this._Length;
            set
            {
                this._Length = value;
                this.RaisePropertyChanged(nameof(Length));
            }
        }

        public WinningsData WinningsData
        {
            get => this._WinningData;
            set
            {
                this._WinningData = value;
                this.RaisePropertyChanged(nameof(WinningsData));
            }
        }

        public WinGraphReportViewModel Graph
        {
            get => this._Graph;
            set
            {
                this._Graph = value;
                this.RaisePropertyChanged(nameof(Graph));
            }
        }

        public HandsTabsViewModel Hands
        {
            get => this._Hands;
            set
            {
                this._Hands = value;
                this.RaisePropertyChanged(nameof(Hands));
            }
        }

        /// <summary>
        /// Read by CanRefresh, so the refresh command is enabled only while this is true.
        /// </summary>
        public bool IsRefreshRequired
        {
            get => this._IsRefreshRequired;
            set
            {
                this._IsRefreshRequired = value;
                this.RaisePropertyChanged(nameof(IsRefreshRequired));
            }
        }

        public ICommand RefreshCommand
        {
            get => this._RefreshCommand;
            set => this._RefreshCommand = value;
        }

        /// <summary>
        /// The flag is cleared first so the command reports itself disabled during the reload.
        /// Because the method is async void, an exception from LoadAsync cannot be caught by
        /// whoever invoked the command.
        /// </summary>
        private async void Refresh()
        {
            this.IsRefreshRequired = false;
            this.LoadCashSession(this.CashSession, this.Players);
            await this.Graph.LoadAsync();
            // Published only after the new graph has finished loading, so subscribers receive a
            // view model whose Graph is already loaded.
            Workflow.EventAggregator.GetEvent<CashSessionRefreshed>().Publish(this);
        }

        private bool CanRefresh() => this.IsRefreshRequired;
    }
}
