using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Placeholders;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The aliases page: the player aliases of the repository, which the user may remove. Save
    /// deletes the removed aliases and writes the others back.
    /// </summary>
    public class ConfigPlayerAliasesViewModel : ObservableObject
    {
        private readonly EntityRepository<PlayerAlias> repository = Workflow.Get<EntityRepository<PlayerAlias>>();
        private PlayerAlias selectedAlias;

        public ConfigPlayerAliasesViewModel()
        {
            Aliases = new ObservableCollection<PlayerAlias>(repository.Entities);
            RemoveCommand = new RelayCommand(() => Aliases.Remove(SelectedAlias), () => SelectedAlias != null);
        }

        public ObservableCollection<PlayerAlias> Aliases { get; }

        public PlayerAlias SelectedAlias { get => selectedAlias; set { selectedAlias = value; RaisePropertyChanged(nameof(SelectedAlias)); } }

        public ICommand RemoveCommand { get; }

        public void Save()
        {
            repository.DeleteExcept(Aliases.ToList());
            foreach (PlayerAlias alias in Aliases)
                repository.Save(alias);
        }
    }
}
