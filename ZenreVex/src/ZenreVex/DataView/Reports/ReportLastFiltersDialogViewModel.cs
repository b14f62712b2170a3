/*
 * Keeps a most-recent-first list of report filters, with one entry per filter, and tracks which
 * entry is active. Callers report switches, renames and loads through the public Handle methods,
 * which move or insert entries at index 0 and trim the list to MaxLastFiltersCount. The Next,
 * Previous and Activate commands move the selection within the list and announce it through
 * UserChangedSelectedFilter. _activeFilterIndex mirrors the active entry's position and is
 * recomputed only when ActiveFilter changes; both the command predicates and the switch methods
 * read it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Config;

namespace ZenreVex.DataView.Reports
{
    public class ReportLastFiltersDialogViewModel : ObservableObject
    {
        /// <summary>
        /// Reads and writes the configured limit directly, saving the configuration on every set.
        /// </summary>
        public int MaxLastFiltersCount
        {
            get => ConfigReports.I.MaxLastFiltersCount;
            set
            {
                ConfigReports.I.MaxLastFiltersCount = value;
                ConfigReports.I.Save();
            }
        }

        public event Action<ReportFilterFileInfo> UserChangedSelectedFilter;

        private int? _activeFilterIndex = null;
        /// <summary>
        /// Set while a command raises UserChangedSelectedFilter, so a handler that calls
        /// HandleActiveFilterSwitched during that call is ignored and the user's own pick does not
        /// reorder the list.
        /// </summary>
        private bool isFilterSwitchedByNextPrevCommands = false;

        private ObservableCollection<ReportFilterFileInfoViewModel> _lastFilters;
        public ObservableCollection<ReportFilterFileInfoViewModel> LastFilters
        {
            get => _lastFilters;
            set { _lastFilters = value; RaisePropertyChanged(nameof(LastFilters)); }
        }
        private ReportFilterFileInfoViewModel _activeFilter;
        public ReportFilterFileInfoViewModel ActiveFilter
        {
            get => _activeFilter;
            set
            {
                if (_activeFilter != value)
                {
                    var previousViewModel = _activeFilter;
                    _activeFilter = value;
                    if (previousViewModel != value)
                        HandleActiveFilterViewModelChanged(previousViewModel, _activeFilter);
                }
            }
        }
        private bool _containsMultipleFilters;
        public bool ContainsMultipleFilters
        {
            get => _containsMultipleFilters;
            set { _containsMultipleFilters = value; RaisePropertyChanged(nameof(ContainsMultipleFilters)); }
        }

        public ICommand NextFilterCommand { get; set; }
        public ICommand PreviousFilterCommand { get; set; }
        public RelayCommand<ReportFilterFileInfoViewModel> ActivateFilterCommand { get; set; }

        public ReportLastFiltersDialogViewModel(List<ReportFilterFileInfo> lastFilters, ReportFilterFileInfo activeFilter)
        {
            LastFilters = new ObservableCollection<ReportFilterFileInfoViewModel>(
                lastFilters.ToList(fil => new ReportFilterFileInfoViewModel(fil)) ?? new List<ReportFilterFileInfoViewModel>());

            // If no entry in lastFilters matches the active filter, ActiveFilter stays null.
            if (activeFilter != null)
                ActiveFilter = GetFilterViewModel(activeFilter);

            NextFilterCommand = new RelayCommand(SwitchToNextFilter, CanSwitchToNextFilter);
            PreviousFilterCommand = new RelayCommand(SwitchToPreviousFilter, CanSwitchToPreviousFilter);
            ActivateFilterCommand = new RelayCommand<ReportFilterFileInfoViewModel>(ActivateFilter, s => s != null);

            LastFilters.CollectionChanged += LastFilters_CollectionChanged;
            // Computed directly because the CollectionChanged handler is attached only after the
            // initial items are in.
            ContainsMultipleFilters = LastFilters.Count > 1;
        }

        private void SwitchToNextFilter()
        {
            isFilterSwitchedByNextPrevCommands = true;
            // Next moves toward index 0, the more recently used end. With the active entry at
            // index 2 it selects index 1; at index 0, or with no active entry, it does nothing.
            if (LastFilters.Count > 0 && _activeFilterIndex.HasValue && _activeFilterIndex.Value >= 1)
            {
                ActiveFilter = LastFilters[_activeFilterIndex.Value - 1];
                UserChangedSelectedFilter?.Invoke(ActiveFilter.Model);
            }
            isFilterSwitchedByNextPrevCommands = false;
        }
        private void SwitchToPreviousFilter()
        {
            isFilterSwitchedByNextPrevCommands = true;
            if (LastFilters.Count > 0)
            {
                if (!_activeFilterIndex.HasValue || LastFilters.Count > _activeFilterIndex.Value + 1)
                {
                    // With no active entry, null + 1 stays null and GetValueOrDefault picks index
                    // 0; otherwise it selects the entry one place older, e.g. from index 1 to
                    // index 2.
                    ActiveFilter = LastFilters[(_activeFilterIndex + 1).GetValueOrDefault()];
                    UserChangedSelectedFilter?.Invoke(ActiveFilter.Model);
                }
            }
            isFilterSwitchedByNextPrevCommands = false;
        }
        private void ActivateFilter(ReportFilterFileInfoViewModel viewModel)
        {
            isFilterSwitchedByNextPrevCommands = true;
            ActiveFilter = viewModel;
            UserChangedSelectedFilter?.Invoke(ActiveFilter.Model);
            isFilterSwitchedByNextPrevCommands = false;
        }
        public void HandleActiveFilterSwitched(ReportFilterFileInfo filter)
        {
            if (isFilterSwitchedByNextPrevCommands)
                return;
            // A null filter clears the selection but keeps the list.
            if (filter == null)
            {
                ActiveFilter = null;
                return;
            }
            // Removing the old entry first keeps one entry per filter; the fresh view model lands
            // at index 0, so _activeFilterIndex becomes 0.
            RemoveFilterViewModel(filter);
            ActiveFilter = TryAddNewFilterViewModel(filter);

            RemoveWhenIsOverLimit();
        }
        public void HandleFilterFileNameChanged(ReportFilterFileInfo filter, string previousPath)
        {
            var viewModel = GetFilterViewModel(previousPath);
            viewModel?.OnModelChanged(filter);           
        }
        public void HandleFiltersLoaded(List<ReportFilterFileInfo> filters)
        {
            // The limit is raised to fit every loaded filter and persisted. For example, loading
            // 12 filters with a limit of 10 sets the limit to 12.
            if (filters.Count > MaxLastFiltersCount)
                MaxLastFiltersCount = filters.Count;
            var filtersList = filters.ToList();
            // Each insert goes to the front, so reversing first leaves the list starting in the
            // loaded order: [A, B, C] is inserted as C, B, A and yields A, B, C. The active entry
            // is not changed.
            filtersList.Reverse();
            filtersList.ForEach(filter => HandleFilterSwitched(filter));
        }

        private void HandleActiveFilterViewModelChanged(ReportFilterFileInfoViewModel previousViewModel, ReportFilterFileInfoViewModel newViewModel)
        {
            LastFilters.ForEach(f => f.IsSelected = false);
            if (newViewModel != null)
                newViewModel.IsSelected = true;
            _activeFilterIndex = (newViewModel != null ? LastFilters.IndexOf(newViewModel) : (int?)null);
        }

        private ReportFilterFileInfoViewModel GetFilterViewModel(ReportFilterFileInfo fileInfo) 
            => LastFilters.FirstOrDefault(f => Equals(f.Model, fileInfo));
        private ReportFilterFileInfoViewModel GetFilterViewModel(string path) 
            => LastFilters.FirstOrDefault(f => f.FileName == path);
        private ReportFilterFileInfoViewModel TryAddNewFilterViewModel(ReportFilterFileInfo filter)
        {
            var viewModel = new ReportFilterFileInfoViewModel(filter);
            LastFilters.Insert(0, viewModel);
            return viewModel;
        }
        private void RemoveWhenIsOverLimit()
        {
            // The excess count is passed to RemoveLast; for example, 12 entries with a limit of 10
            // pass 2.
            if (LastFilters.Count > MaxLastFiltersCount)
                LastFilters.RemoveLast(LastFilters.Count - MaxLastFiltersCount);
        }
        private bool RemoveFilterViewModel(ReportFilterFileInfo filter)
        {
            var viewModel = GetFilterViewModel(filter);
            if (viewModel != null)
            {
                LastFilters.Remove(viewModel);
                return true;
            }
            return false;
        }

        #region Switch commands predicates
        private bool CanSwitchToNextFilter()
        {
            if (_activeFilterIndex.HasValue)
                return LastFilters.Count > 1 && _activeFilterIndex > 0;
            return false;
        }
        private bool CanSwitchToPreviousFilter()
        {
            // With no active entry, any list of two or more allows Previous, which then selects
            // index 0.
            if (LastFilters.Count <= 1) 
                return false;
            if (_activeFilterIndex.HasValue)
                return LastFilters.Count > _activeFilterIndex.Value + 1;
            return true;
        }
        #endregion

        #region Handlers
        private void LastFilters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
            => ContainsMultipleFilters = LastFilters.Count > 1;
        private void HandleFilterSwitched(ReportFilterFileInfo fileInfo)
        {
            RemoveFilterViewModel(fileInfo);
            TryAddNewFilterViewModel(fileInfo);
        }
        #endregion
    }
}
