using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The players the main window lists: the most active players of the database, read again
    /// whenever the players repository reloads.
    /// </summary>
    public class PlayersListViewModel : ObservableObject, IDisposable
    {
        private const int ShownPlayersCount = 100;
        private bool _isDisposed;

        public ObservableCollection<PlayerHandsData> Players { get; } = new ObservableCollection<PlayerHandsData>();

        public PlayersListViewModel()
        {
            Workflow.EventAggregator.GetEvent<PlayersrRepositoryReloaded>().Subscribe(OnRepositoryReloaded);
            var repository = Workflow.Get<PlayersRepository>();
            if (repository != null && repository.IsLoaded)
                OnRepositoryReloaded(repository);
        }

        private void OnRepositoryReloaded(object repository)
        {
            if (_isDisposed)
                return;
            var players = ((PlayersRepository)repository).GetMostActivePlayers(ShownPlayersCount).ToList();
            Application.Current?.Dispatcher.Invoke(() =>
            {
                Players.Clear();
                players.ForEach(Players.Add);
            });
        }

        /// <summary>The list stops following the repository; the event holds its subscribers weakly.</summary>
        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
