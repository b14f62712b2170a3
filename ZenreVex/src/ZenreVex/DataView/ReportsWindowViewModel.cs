/*
 * Manages the reports window: two tab sets, one for cash reports and one for tournament reports,
 * plus the report currently shown. The constructor chooses a starting player source from saved
 * settings, the hero names or the most active player, builds every report tab and starts loading
 * statistics. The player dialog calls back through OnPlayerSelected or OnPlayerAliasSelected,
 * which save the choice and call OnSelectedPlayersChanged. That method loads statistics
 * asynchronously, gives them to every report, marks each one stale and updates only the selected
 * report. Other tabs update lazily when selected, and import events either reload the data or
 * enable RefreshCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.DataView.Reports.Policies;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
	public class ReportsWindowViewModel : ObservableObject, IPlayerDialogObserver
	{
		private readonly TournamentInfoRepository tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
		private readonly PlayersRepository playersRepository = Workflow.Get<PlayersRepository>();
		private PlayerDialogViewModel playerDialog;

		public PlayerDialogViewModel PlayerDialog
		{
			get { return playerDialog; }
			set { playerDialog = value; }
		}

		/// <summary>
		/// Joins both tab sets so a new statistics load reaches every report, including the group
		/// that is not visible.
		/// </summary>
		private IEnumerable<ReportViewModel> GetAllReports()
		{
			return CashReports.Union(TournamentReports);
		}
		
		/// <summary>
		/// Set by hand imports that involve a currently selected player; CanRefresh returns it, so
		/// it gates RefreshCommand.
		/// </summary>
		private bool isRefreshRequired;
		public bool IsRefreshRequired
		{
			get { return isRefreshRequired; }
			set 
			{ 
				isRefreshRequired = value;
				RaisePropertyChanged(nameof(IsRefreshRequired));
			}
		}

		ObservableCollection<ReportViewModel> cashReports;

		public ObservableCollection<ReportViewModel> CashReports
		{
			get { return cashReports; }
			set 
			{ 
				cashReports = value;
				RaisePropertyChanged(nameof(CashReports));
			}
		}

		ReportViewModel selectedCashReport;
		public ReportViewModel SelectedCashReport
		{
			get { return selectedCashReport; }
			// The cash tab choice is always stored, but it becomes SelectedReport only while the
			// cash group is active. Otherwise it is kept until IsCashReportsSelected switches
			// back.
			set 
			{
				selectedCashReport = value;
				if (SelectedReport != value && IsCashReportsSelected)
				{
					SelectedReport = value;
				}
				RaisePropertyChanged(nameof(SelectedCashReport));
			}
		}

		ReportViewModel selectedTournamentReport;
		public ReportViewModel SelectedTournamentReport
		{
			get { return selectedTournamentReport; }
			// Same as the cash setter, except it takes effect only while the tournament group is
			// active.
			set
            {
				selectedTournamentReport = value;
				if (SelectedReport != value && !IsCashReportsSelected)
				{
					SelectedReport = value;
				}
				RaisePropertyChanged(nameof(SelectedTournamentReport));
			}
		}

		ObservableCollection<ReportViewModel> tournamentReports;

		public ObservableCollection<ReportViewModel> TournamentReports
		{
			get { return tournamentReports; }
			set 
			{ 
				tournamentReports = value;
				RaisePropertyChanged(nameof(TournamentReports));
			}
		}

		/// <summary>
		/// Picks the player source in a fixed order: the saved player if the repository still
		/// contains it, then the saved alias (id 0 means none), then the most active player. Among
		/// heroes is tried first, then the most active player overall. With no players at all the
		/// provider stays null and no statistics load starts.
		/// </summary>
		public ReportsWindowViewModel()
		{
			IPlayersProvider playerProvider = null;

			if (ConfigReports.I.LastSelectedPlayer != null &&
				playersRepository.ContainsPlayer((NicknameRoom)ConfigReports.I.LastSelectedPlayer))
			{
				playerProvider = (IPlayersProvider)ConfigReports.I.LastSelectedPlayer;
			}

			if (playerProvider == null && ConfigReports.I.LastSelectedAliasId != 0)
			{
				playerProvider = ConfigReports.I.LastSelectedAliasId.FindEntity<PlayerAlias>();
			}

			if (playerProvider == null)
			{
				if (ConfigHeronames.I.Heronames.Any())
				{
					playerProvider = (IPlayersProvider)playersRepository.GetMostActivePlayer(ConfigHeronames.I.GetAllHeros());
				}
				else if (playersRepository.PlayersCount > 0)
				{
					playerProvider = (IPlayersProvider)playersRepository.GetMostActivePlayer().Player;
				}
			}

			PlayerDialog = new PlayerDialogViewModel(playerProvider, this);

			// Writes the field rather than the property, so the setter does not switch
			// SelectedReport or save config before any report exists.
			isCashReportsSelected = ConfigReports.I.IsCashReportsSelected;

			CashReports = new ObservableCollection<ReportViewModel>
			{
				new WinningsReportViewModel(ReportTypes.Results, new ResultsReportPolicy(), new ResultsReportSorter(), false, PlayerDialog), //Results tab - profit in money and bb
				new GraphReportViewModel(false, null), //Graph tab
				new WinningsReportViewModel(ReportTypes.Positions, new PositionsReportPolicy(), new PositionsReportSorter(), false, PlayerDialog), //Positions tab
				new WinningsReportViewModel(ReportTypes.PositionsFullRing, new PositionsFullRingReportPolicy(), new PositionsReportSorter(), false, PlayerDialog), //Positions tab
				new WinningsReportViewModel(ReportTypes.Rooms, new RoomsReportPolicy(), null, false, PlayerDialog), //Rooms tab
				new MultiTableReportViewModel(false, PlayerDialog), //multitable tab
				new WinningsReportViewModel(ReportTypes.FishCount, new FishCountReportPolicy(), new FishCountReportSorter(), false, PlayerDialog), //fish tab
				new WinningsReportViewModel(ReportTypes.StackSizes, new StackSizesReportPolicy(StackSizesReportPolicy.CashReportStacksizes), new StacksizeReportSorter(), false, PlayerDialog, null, new StacksizeReportRowTitleConverter()), //stak sizes
			};

			var buyinsPolicy = new BuyInGroupPolicy();
			var lastTournamentsReportViewModel = new LastTournamentsReportViewModel(PlayerDialog);

			TournamentReports = new ObservableCollection<ReportViewModel>
			{
				new TournamentWinningsReportViewModel(ReportTypes.TournamentsResults, null, PlayerDialog, new TournamentTypeReportGroupPolicy(), null, new TournamentTypeSorter()), //Overall winnings of player sngs and mtts
				lastTournamentsReportViewModel, //Detail statistics by last played tournaments
				new TournamentWinningsReportViewModel(ReportTypes.BuyIns, null, PlayerDialog, buyinsPolicy, new BuyinsReportRowTitleConverter(), new BuyinReportSorter()), //Statistics sorted by tournament buyins
				new TournamentsGraphReportViewModel(null, ConfigWinGraphOptions.Instance.TournamentOptions.AmountUnits.ToCurrency() ?? ConfigCurrencies.I.MainCurrency),
				new WinningsReportViewModel(ReportTypes.Positions, new PositionsReportPolicy(), new PositionsReportSorter(), true, PlayerDialog), //Positions stats tab
				new WinningsReportViewModel(ReportTypes.PositionsFullRing, new PositionsFullRingReportPolicy(), new PositionsReportSorter(), true, PlayerDialog), //Positions stats tab
				new WinningsReportViewModel(ReportTypes.StackSizes, new StackSizesReportPolicy(StackSizesReportPolicy.TourneysReportStacksizes), new StacksizeReportSorter(), true, PlayerDialog, null, new StacksizeReportRowTitleConverter()), //stak sizes
				new WinningsReportViewModel(ReportTypes.BbAmount, new BbAmountReportPolicy(), null, true, PlayerDialog), //bb amount report
				new TournamentWinningsReportViewModel(ReportTypes.Rooms, null, PlayerDialog, new RoomsTournamentsReportGroupPolicy(), null, null), //Rooms for tourney tab
			};

			// Fields are set directly so PreSelectReport does not run and Update is not called
			// before statistics arrive.
			selectedTournamentReport = TournamentReports.First();
			selectedCashReport = CashReports.First();

			// Also set through the field, so the first Update happens only at the end of
			// OnSelectedPlayersChanged.
			selectedReport = IsCashReportsSelected ? SelectedCashReport : SelectedTournamentReport;

			if (playerProvider != null)
			{
				OnSelectedPlayersChanged(playerProvider.GetPlayers());
			}

			// Each Subscribe binds to the ManualShouldUpdate overload that matches that event's
			// payload type, by C# overload resolution.
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(ManualShouldUpdate);
			Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(ManualShouldUpdate);

			RefreshCommand = new RelayCommand(Refresh, CanRefresh);
		}

		/// <summary>
		/// Clears the flag before reloading, which disables RefreshCommand until another matching
		/// import sets it again.
		/// </summary>
		private void Refresh()
		{
			IsRefreshRequired = false;

			if (PlayerDialog.SelectedPlayersProvider != null)
			{
				OnSelectedPlayersChanged(PlayerDialog.SelectedPlayersProvider.GetPlayers());
			}
		}

		/// <summary>
		/// A previous report that is still loading is cancelled. The new one is updated only if it
		/// is stale, so returning to a tab already built from the current statistics costs nothing.
		/// </summary>
		private void PreSelectReport(ReportViewModel oldReport, ReportViewModel newReport)
		{
			if (oldReport != null && !oldReport.IsUpdated)
			{
				oldReport.CancelUpdating();
			}

			if (!newReport.IsUpdated)
			{
				newReport.Update();
			}
		}

		private bool isCashReportsSelected;

		public bool IsCashReportsSelected
		{
			get { return isCashReportsSelected; }
			// Acts only on a real change. It shows the remembered tab of the chosen group, and it
			// saves config only if the stored value differs, so repeating a setting does no disk
			// write.
			set 
			{
				if (isCashReportsSelected != value)
				{
					isCashReportsSelected = value;
					RaisePropertyChanged(nameof(IsCashReportsSelected));

					SelectedReport = value ? SelectedCashReport : SelectedTournamentReport;

					if (ConfigReports.I.IsCashReportsSelected != value)
					{
						ConfigReports.I.IsCashReportsSelected = value;
						ConfigReports.I.Save();
					}
				}
			}
		}

		ReportViewModel selectedReport;

		public ReportViewModel SelectedReport
		{
			get { return selectedReport; }
			set 
			{
				// PreSelectReport runs only when the report changes, but change notification is
				// raised on every assignment.
				if (SelectedReport != value)
				{
					PreSelectReport(selectedReport, value);
				}

				selectedReport = value;
				RaisePropertyChanged(nameof(SelectedReport));
			}
		}

		public NavigationMenuViewModel NavigationMenu
		{
			// A new NavigationMenuViewModel is built on each read.
			get { return new NavigationMenuViewModel(Properties.Common.Reports); }
		}

		bool isLoading;

		/// <summary>
		/// Counts overlapping OnSelectedPlayersChanged calls, so only the newest one applies its
		/// results.
		/// </summary>
		int loadVersion;

		public bool IsLoading
		{
			get { return isLoading; }
			set 
			{ 
				isLoading = value;
				RaisePropertyChanged(nameof(IsLoading));
			}
		}

		/// <summary>
		/// async void so it can be called as a plain observer callback; exceptions here are not
		/// observed by any caller. Overlapping calls are numbered, and only the latest call applies
		/// its statistics.
		/// </summary>
		public async void OnSelectedPlayersChanged(IEnumerable<NicknameRoom> players)
		{
			IsLoading = true;
			// Call A gets version 1 and awaits. Call B then gets 2. When A resumes it sees 2 and
			// not 1, so it returns without touching the reports and leaves IsLoading true for B to
			// clear.
			var version = ++loadVersion;

			// Statistics are fetched only after tournament info has finished loading.
			if (tournamentInfoRepository.IsLoading)
			{
				await tournamentInfoRepository.WaitUntilLoadedAsync();
			}

			var playerStatisticsData = await AliasHelper.GetPlayersPsdAsync(players.ToList());

			if (version != loadVersion)
			{
				return;
			}

			// Switches to the tournament tabs only when the data has tournament data and no cash
			// data. Null data leaves the current group unchanged.
			if (playerStatisticsData != null && !playerStatisticsData.HasCashDatas() && playerStatisticsData.HasTourneyDatas())
			{
				IsCashReportsSelected = false;
			}

			// Every report gets the new data and is marked stale, so PreSelectReport rebuilds each
			// one the next time it is selected.
			foreach (ReportViewModel report in GetAllReports())
			{
				report.IsUpdated = false;
				report.PlayerStatistics = playerStatisticsData;
			}

			IsLoading = false;

			// Only the visible report is rebuilt now.
			SelectedReport?.Update();
		}

		public void OnPlayerAliasSelected(PlayerAlias alias)
		{
			// Stores the alias and clears the single player, so the constructor restores this
			// alias next time.
			ConfigReports.I.LastSelectedPlayer = null;
			ConfigReports.I.LastSelectedAliasId = alias.Id;
			ConfigReports.I.Save();

			OnSelectedPlayersChanged(alias.GetPlayers());
		}

		public void OnPlayerSelected(NicknameRoom player)
		{
			// Stores the player and clears the alias id to 0, the reverse of
			// OnPlayerAliasSelected.
			ConfigReports.I.LastSelectedPlayer = player;
			ConfigReports.I.LastSelectedAliasId = 0;
			ConfigReports.I.Save();

			OnSelectedPlayersChanged(player.GetPlayers());
		}

		PlayerReportData playerReportData;

		public PlayerReportData PlayerReportData
		{
			get { return playerReportData; }
			set { playerReportData = value; }
		}

		/// <summary>
		/// This overload takes any payload and reloads right away through
		/// DispatcherHelper.InvokeIfNotSTA.
		/// </summary>
		private void ManualShouldUpdate(object t)
		{
			DispatcherHelper.InvokeIfNotSTA(Refresh);
		}

		/// <summary>
		/// This overload only sets the flag and does not reload. It matches when a selected
		/// player's room equals the hand's room and the hand contains that nickname. For example,
		/// the player Bob in room X matches a hand from room X that includes Bob, but not a hand
		/// from room Y.
		/// </summary>
		private void ManualShouldUpdate(HandRecord importInfo)
		{
			if (PlayerDialog.SelectedPlayersProvider != null &&
				PlayerDialog.SelectedPlayersProvider.GetPlayers().Any(player =>
					player.Room == importInfo.GetRoom() && importInfo.FindPlayer(player.Nickname) != null))
			{
				IsRefreshRequired = true;
			}
		}

		ICommand refreshCommand;

		public ICommand RefreshCommand
		{
			get { return refreshCommand; }
			set { refreshCommand = value; }
		}

		bool CanRefresh()
		{
			return IsRefreshRequired;
		}
	}
}
