using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Picks the player (or the alias of several players) whose data a reports or sessions window
    /// shows: searches the imported players by nickname and lists the aliases, and tells the
    /// window's observer which one was chosen.
    /// </summary>
    public class PlayerDialogViewModel : ObservableObject, IPlayersProvider
    {
        private const int MaxFoundPlayers = 50;

        private readonly IPlayerDialogObserver _observer;
        private IPlayersProvider _selectedPlayersProvider;
        private string _searchText;
        private List<NicknameRoom> _foundPlayers = new List<NicknameRoom>();
        private bool _isOpened;

        public PlayerDialogViewModel(IPlayersProvider selectedPlayersProvider, IPlayerDialogObserver observer)
        {
            _selectedPlayersProvider = selectedPlayersProvider;
            _observer = observer;
            SelectPlayerCommand = new RelayCommand<NicknameRoom>(SelectPlayer);
            SelectAliasCommand = new RelayCommand<PlayerAlias>(SelectAlias);
        }

        public IPlayersProvider SelectedPlayersProvider
        {
            get => _selectedPlayersProvider;
            private set
            {
                _selectedPlayersProvider = value;
                RaisePropertyChanged(nameof(SelectedPlayersProvider));
            }
        }

        public bool IsOpened
        {
            get => _isOpened;
            set { _isOpened = value; RaisePropertyChanged(nameof(IsOpened)); }
        }

        /// <summary>Players whose nickname contains the text, the most active first.</summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
                FoundPlayers = FindPlayers(value);
            }
        }

        public List<NicknameRoom> FoundPlayers
        {
            get => _foundPlayers;
            private set { _foundPlayers = value; RaisePropertyChanged(nameof(FoundPlayers)); }
        }

        public List<PlayerAlias> Aliases => Workflow.Get<EntityRepository<PlayerAlias>>()?.Entities.ToList() ?? new List<PlayerAlias>();

        /// <summary>The players of the current choice, so the reports that hold this dialog follow it.</summary>
        public IEnumerable<NicknameRoom> GetPlayers() => SelectedPlayersProvider?.GetPlayers() ?? Enumerable.Empty<NicknameRoom>();

        public ICommand SelectPlayerCommand { get; }
        public ICommand SelectAliasCommand { get; }

        private static List<NicknameRoom> FindPlayers(string text)
        {
            var repository = Workflow.Get<PlayersRepository>();
            if (repository == null || string.IsNullOrWhiteSpace(text))
                return new List<NicknameRoom>();

            return repository.GetAllPlayers()
                .Where(h => h.Player.Nickname != null && h.Player.Nickname.IndexOf(text.Trim(), System.StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderByDescending(h => h.HandsCount)
                .Take(MaxFoundPlayers)
                .Select(h => h.Player)
                .ToList();
        }

        private void SelectPlayer(NicknameRoom player)
        {
            SelectedPlayersProvider = player;
            IsOpened = false;
            _observer.OnPlayerSelected(player);
        }

        private void SelectAlias(PlayerAlias alias)
        {
            if (alias == null)
                return;

            SelectedPlayersProvider = alias;
            IsOpened = false;
            _observer.OnPlayerAliasSelected(alias);
        }
    }
}
