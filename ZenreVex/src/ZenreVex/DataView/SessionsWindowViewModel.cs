/*
 * Backs the sessions window, which lists cash or tournament sessions for one player or alias. On
 * construction it picks a player in this order: the saved player if the repository still has it,
 * then the saved alias id, then the most active configured hero, then the most active player
 * overall. It fetches that player's statistics and passes them to both the cash and tournament
 * view models, but loads only the one that is shown. Date range changes, mode switches and player
 * choices are saved to ConfigSessions. The updateVersion counter lets only the newest fetch apply
 * its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public sealed class SessionsWindowViewModel : ObservableObject, IPlayerDialogObserver, IDisposable
    {
        /// <summary>
        /// Taken from Workflow once, when the field is initialised.
        /// </summary>
        private PlayersRepository playersRepository = Workflow.Get<PlayersRepository>();

        /// <summary>
        /// The date picker and both session lists all start from the saved date range.
        /// </summary>
        private ReportDateRangeViewModel _DateRange = new ReportDateRangeViewModel(ConfigSessions.I.DateRange);
        private CashSessionsViewModel _CashSessions = new CashSessionsViewModel(null, ConfigSessions.I.DateRange, null);
        private TournamentSessionsViewModel _TournamentSessions = new TournamentSessionsViewModel(null, ConfigSessions.I.DateRange, null);
        private PlayerDialogViewModel _PlayerDialog;
        private NavigationMenuViewModel _NavigationMenu = new NavigationMenuViewModel(null);
        private bool _IsLoading;
        private bool _IsTourneysMode;
        private bool disposed;
        /// <summary>
        /// Incremented by each DoUpdate call and compared again after its await, so an older fetch
        /// that finishes late is ignored.
        /// </summary>
        private int updateVersion;

        public SessionsWindowViewModel()
        {
            IPlayersProvider player = null;
            if (ConfigSessions.I.LastSelectedPlayer.HasValue && playersRepository.ContainsPlayer(ConfigSessions.I.LastSelectedPlayer.Value))
                player = ConfigSessions.I.LastSelectedPlayer;
            // An alias id of 0 means no alias is saved; OnPlayerSelected writes 0 when a plain
            // player is chosen.
            if (player == null && ConfigSessions.I.LastSelectedAliasId != 0)
                player = ConfigSessions.I.LastSelectedAliasId.FindEntity<PlayerAlias>();
            if (player == null)
            {
                // If heroes are configured they are preferred. Otherwise any player is used if the
                // repository is not empty. If neither applies, player stays null, the dialog opens
                // with no selection and nothing is loaded.
                if (ConfigHeronames.I.Heronames.Any())
                {
                    List<NicknameRoom> heros = ConfigHeronames.I.GetAllHeros();
                    player = playersRepository.GetMostActivePlayer(heros);
                }
                else if (playersRepository.PlayersCount > 0)
                    player = playersRepository.GetMostActivePlayer().Player;
            }

            // Passing this as the observer is how OnPlayerSelected and OnPlayerAliasSelected get
            // called back.
            PlayerDialog = new PlayerDialogViewModel(player, this);
            if (player != null)
                DoUpdate(player);

            DateRange.DateRangeChanged += DateRange_DateRangeChanged;
            // This assigns the field directly, which skips the setter. As a result no
            // PropertyChanged is raised, no load is started and the config is not saved again.
            _IsTourneysMode = ConfigSessions.I.IsTourniesSessionsSelected;
        }

        public ReportDateRangeViewModel DateRange
        {
            get { return _DateRange; }
            set
            {
                _DateRange = value;

                RaisePropertyChanged(nameof(DateRange));
            }
        }

        public CashSessionsViewModel CashSessions
        {
            get { return _CashSessions; }
            set
            {
                _CashSessions = value;

                RaisePropertyChanged(nameof(CashSessions));
            }
        }

        public TournamentSessionsViewModel TournamentSessions
        {
            get { return _TournamentSessions; }
            set
            {
                _TournamentSessions = value;

                RaisePropertyChanged(nameof(TournamentSessions));
            }
        }

        public PlayerDialogViewModel PlayerDialog
        {
            get { return _PlayerDialog; }
            set
            {
                _PlayerDialog = value;

                RaisePropertyChanged(nameof(PlayerDialog));
            }
        }

        public NavigationMenuViewModel NavigationMenu
        {
            get { return _NavigationMenu; }
            set
            {
                _NavigationMenu = value;

                RaisePropertyChanged(nameof(NavigationMenu));
            }
        }

        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                _IsLoading = value;

                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsTourneysMode
        {
            get => this._IsTourneysMode;
            set
            {
                // Setting the same value again is ignored, so no extra load and no config write
                // happen.
                if (this._IsTourneysMode == value) return;
                this._IsTourneysMode = value;
                this.RaisePropertyChanged(nameof(IsTourneysMode));
                // SelectedSessions is computed from the mode, so it needs its own change
                // notification.
                this.RaisePropertyChanged(nameof(SelectedSessions));
                this.DoTourneyModeSelect();
            }
        }

        public ISessionsViewModel SelectedSessions => !IsTourneysMode ? (ISessionsViewModel) CashSessions : TournamentSessions;

        private async void DoUpdate(IPlayersProvider player)
        {
            // For example, choosing A gives version 1, and choosing B before A returns gives
            // version 2. When A resumes, 1 != 2, so it leaves IsLoading and both lists to B.
            int version = ++updateVersion;
            IsLoading = true;

            PlayerStatisticsData psd = await AliasHelper.GetPlayersPsdAsync(player.GetPlayers().ToList());
            // A newer selection has started since this fetch began; its result takes over.
            if (version != updateVersion) return;
            IsLoading = false;
            // If no statistics come back, loading stops and both lists keep whatever they showed
            // before.
            if (psd == null) return;
            CashSessions.Psd = psd;
            // Both lists are marked unloaded so that the hidden one is loaded later, when
            // DoTourneyModeSelect sees IsLoaded is false.
            CashSessions.IsLoaded = false;
            TournamentSessions.IsLoaded = false;
            TournamentSessions.Psd = psd;
            CashSessions.Players = player;
            TournamentSessions.Players = player;
            // A player with tournament data but no cash data is switched to tournament mode. This
            // goes through the setter, so the choice is also saved.
            if (!psd.HasCashDatas() && psd.HasTourneyDatas()) 
                this.IsTourneysMode = true;
            await SelectedSessions.Load();
        }

        /// <summary>
        /// A saved alias and a saved player are mutually exclusive, so choosing one clears the
        /// other.
        /// </summary>
        public void OnPlayerAliasSelected(PlayerAlias alias)
        {
            ConfigSessions.I.LastSelectedPlayer = null;
            ConfigSessions.I.LastSelectedAliasId = alias.Id;
            ConfigSessions.I.Save();
            DoUpdate(alias);
        }

        public void OnPlayerSelected(NicknameRoom player)
        {
            ConfigSessions.I.LastSelectedPlayer = player;
            ConfigSessions.I.LastSelectedAliasId = 0;
            ConfigSessions.I.Save();
            DoUpdate(player);
        }

        /// <summary>
        /// The new range is saved and given to both lists. Only the visible list reloads now; the
        /// other reloads when it is next shown.
        /// </summary>
        private async void DateRange_DateRangeChanged(ReportDateRange dateRange)
        {
            ConfigSessions.I.DateRange = dateRange;
            ConfigSessions.I.Save();

            CashSessions.IsLoaded = false;
            TournamentSessions.IsLoaded = false;
            CashSessions.ReportDateRange = dateRange;
            TournamentSessions.ReportDateRange = dateRange;
            await SelectedSessions.Load();
        }

        private async void DoTourneyModeSelect()
        {
            // A list that is already loaded is reused, so switching back and forth does not fetch
            // again. The mode is saved only after any load completes.
            if (!SelectedSessions.IsLoaded) await SelectedSessions.Load();
            ConfigSessions.I.IsTourniesSessionsSelected = IsTourneysMode;
            ConfigSessions.I.Save();
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing.
            if (disposed) return;
            CashSessions.Dispose();
            TournamentSessions.Dispose();
            disposed = true;
        }
    }
}
