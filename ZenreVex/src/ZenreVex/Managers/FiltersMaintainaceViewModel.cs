using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using Placeholders;
using ZenreVex.Model;

namespace ZenreVex.Managers
{
    /// <summary>
    /// Filters upkeep on the maintenance page: the unused filters, those no HUD or popup profile
    /// uses directly or through another filter, and a command moving them to the bin. Base
    /// filters are never offered.
    /// </summary>
    public class FiltersMaintainaceViewModel : ObservableObject
    {
        private List<Filter> unusedFilters = new List<Filter>();

        public FiltersMaintainaceViewModel()
        {
            FindUnusedCommand = new RelayCommand(FindUnused);
            DeleteUnusedCommand = new RelayCommand(DeleteUnused, () => UnusedFilters.Count > 0);
        }

        public List<Filter> UnusedFilters { get => unusedFilters; private set { unusedFilters = value; RaisePropertyChanged(nameof(UnusedFilters)); } }

        public ICommand FindUnusedCommand { get; }

        public ICommand DeleteUnusedCommand { get; }

        private void FindUnused()
        {
            var usedFilters = new HashSet<int>();
            foreach (Popup popup in HudProfile.GetAll().Select(p => p.Popup)
                         .Concat(Workflow.GetOrThrow<EntityRepository<PopupProfile>>().Entities.Select(p => p.Popup)))
                popup.GetFiltersToImportWithDependancies(usedFilters).ToList();

            var filters = Workflow.GetOrThrow<EntityRepository<Filter>>();
            UnusedFilters = filters.Entities.Where(f => !usedFilters.Contains(f.Id) && filters.CanDelete(f.Id)).ToList();
        }

        private void DeleteUnused()
        {
            var filters = Workflow.GetOrThrow<EntityRepository<Filter>>();
            UnusedFilters.ForEach(filters.MoveToBin);
            UnusedFilters = new List<Filter>();
        }
    }
}
