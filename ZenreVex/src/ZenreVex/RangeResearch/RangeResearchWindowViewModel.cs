/*
 * Backs the range research window: a report tree, a navigation menu and a pool of report view
 * models. Tree events keep the pool's selection on the selected report and put a new or cloned
 * report's name into edit mode. A delete event removes the stored report through the database
 * service.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
    public class RangeResearchWindowViewModel : ObservableObject
    {
        public RangeResearchWindowViewModel()
        {
            // The pool builds each RangeReportViewModel from its report through this factory.
            EntitiesPool = new ViewModelsPool<RangeReport, RangeReportViewModel>(x => new RangeReportViewModel(x));
            // Handlers attach to the tree held at construction; assigning a new tree through
            // ReportsTree does not reattach them.
            ReportsTree.SelectedEntityChanged += OnSelectedReportChanged;
            ReportsTree.EntityCreated += OnEntityCreated;
            ReportsTree.EntityCloned += OnEntityCloned;
            // Runs on every deletion event for a RangeReport, passing only the deleted report's id
            // to the service.
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<RangeReport>>().Subscribe(x => Workflow.Get<IRangeResearchDbService>().DeleteReport(x.Id));
        }

        private ViewModelsPool<RangeReport, RangeReportViewModel> _entitiesPool;
        private MultiEntityRootFolder<RangeReport> _reportsTree = TreeHelper.CloneMultiEntityTree<RangeReport>();
        private NavigationMenuViewModel _navigationMenu = new NavigationMenuViewModel();

        public MultiEntityRootFolder<RangeReport> ReportsTree
        {
            get => _reportsTree;
            set
            {
                _reportsTree = value;
                RaisePropertyChanged(nameof(ReportsTree));
            }
        }

        public NavigationMenuViewModel NavigationMenu
        {
            get => _navigationMenu;
            set
            {
                _navigationMenu = value;
                RaisePropertyChanged(nameof(NavigationMenu));
            }
        }

        public ViewModelsPool<RangeReport, RangeReportViewModel> EntitiesPool
        {
            get => _entitiesPool;
            set
            {
                _entitiesPool = value;
                RaisePropertyChanged(nameof(EntitiesPool));
            }
        }

        /// <summary>
        /// A null selection is ignored, so the pool keeps its previous item. SelectModel is called
        /// only when the pool is not already on this report.
        /// </summary>
        private void OnSelectedReportChanged(RangeReport report)
        {
            if (report != null)
            {
                if (EntitiesPool.SelectedItem?.Model != report)
                {
                    EntitiesPool.SelectModel(report);
                }
            }
        }

        /// <summary>
        /// Assumes the pool's selection has already moved to the new item before this runs.
        /// </summary>
        private void OnEntityCreated(MultiEntityTreeItem<RangeReport> obj)
        {
            EntitiesPool.SelectedItem.IsNameInEditMode = true;
        }

        private void OnEntityCloned(MultiEntityTreeItem<RangeReport> obj)
        {
            EntitiesPool.SelectedItem.IsNameInEditMode = true;
        }
    }
}
