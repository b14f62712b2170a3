/*
 * Backs the report filter file dialog with save, save-as and load commands. Save writes the active
 * filter back to its current path, or falls through to save-as when the filter has no path yet.
 * Save-as asks for a .repf path and reports both the old and new paths. Load lets the user pick
 * several files and passes on those the repository could read; results leave only through the
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Windows.Input;
using ZenreVex.Config;

namespace ZenreVex.DataView.Reports
{
    public class ReportFilterFileDialogViewModel : ObservableObject
    {
        private readonly IActiveReportFilterProvider activeFilterProvider;

        public event Action<ReportFilterFileInfo> FilterSaved;
        public event Action<ReportFilterSavedAsEventArgs> FilterSavedAs;
        public event Action<List<ReportFilterFileInfo>> FiltersLoaded;

        public ReportFilterFileDialogViewModel(IActiveReportFilterProvider activeFilterProvider)
        {
            this.activeFilterProvider = activeFilterProvider;

            SaveFilterCommand = new RelayCommand(SaveFilter, CanSaveFilter);
            SaveFilterAsCommand = new RelayCommand(SaveFilterAs, CanSaveFilterAs);
            LoadFiltersCommand = new RelayCommand(LoadFilters);
        }

        public ICommand SaveFilterCommand { get; set; }
        public ICommand SaveFilterAsCommand { get; set; }
        public ICommand LoadFiltersCommand { get; set; }

        /// <summary>
        /// The null check repeats the CanExecute rule because a command's Execute can be invoked
        /// without consulting CanExecute first.
        /// </summary>
        private void SaveFilter()
        {
            if (activeFilterProvider.ActiveFilter == null)
                return;
            if (activeFilterProvider.ActiveFilterFilePath == null)
            {
                SaveFilterAs();
                return;
            }
            var savedFilInfo = Workflow.GetOrThrow<ReportFilterFileInfoRepository>().Save(activeFilterProvider.ActiveFilterFilePath, activeFilterProvider.ActiveFilter);
            FilterSaved?.Invoke(savedFilInfo);
        }
        private void SaveFilterAs()
        {
            if (activeFilterProvider.ActiveFilter == null)
                return;
            var path = Workflow.GetOrThrow<IFileDialogs>().ChooseFileToSave(
                activeFilterProvider.ActiveFilterFilePath, ".repf");
            // A null path leaves the filter unsaved and raises no event.
            if (path != null)
            {
                // PreviousPath is read before the save, so it is null for a filter that was never
                // saved; listeners can use it to find the entry stored under the old path.
                var args = new ReportFilterSavedAsEventArgs
                {
                    NewPath = path,            
                    PreviousPath = activeFilterProvider.ActiveFilterFilePath,
                    ReportFilterFileInfo = Workflow.GetOrThrow<ReportFilterFileInfoRepository>().Save(path, activeFilterProvider.ActiveFilter)
                };
                FilterSavedAs?.Invoke(args);
            }
        }
        private void LoadFilters()
        {
            var res = Workflow.GetOrThrow<IFileDialogs>().ChooseFiles(true,
                "Report Filters (*.repf)|*.repf|All files (*.*)|*.*");
            if (res != null)
            {
                // Paths the repository returns null for are dropped, so the event list can be
                // shorter than the selection, or empty.
                var filtersInfos = res.Select(p => 
                    Workflow.GetOrThrow<ReportFilterFileInfoRepository>().Get(p)).NotNull().ToList();
                FiltersLoaded?.Invoke(filtersInfos);
            }
        }

        /// <summary>
        /// Both save commands stay disabled without an active filter or when the filter
        /// HitsAllHands, so a filter that selects everything is not saved.
        /// </summary>
        private bool CanSaveFilter() => activeFilterProvider.ActiveFilter != null && !activeFilterProvider.ActiveFilter.HitsAllHands();
        private bool CanSaveFilterAs() => activeFilterProvider.ActiveFilter != null && !activeFilterProvider.ActiveFilter.HitsAllHands();
    }
}
