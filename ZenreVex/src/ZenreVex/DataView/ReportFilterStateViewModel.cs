/*
 * Keeps one report filter applied at a time, either a custom filter or one loaded from a filter
 * file, and mirrors it in three places: the popup editor (ReportFilter), a list of removable cells
 * that summarize each non-default condition, and the saved state sent to the observer. Every route
 * that changes the filter (popup close, reset, cell removal, file load, last-filters pick,
 * external file change) ends in SetActiveFilter. SetActiveFilter compares the new filter with
 * _previousFilter, rebuilds the cells, syncs the editor and notifies the observer. Three reentry
 * flags let the caller skip parts of that path, depending on where the change came from.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using App.Choices;
using Common;
using static Common.Workflow;
using ZenreVex.DataView.Reports;
using ZenreVex.Helpers;
using ZenreVex.Poker;
using Microsoft.Practices.Prism;

namespace ZenreVex.DataView
{
    /// <summary>
    /// ActiveFilter is the filter that has been applied, while ReportFilter is the editor, whose
    /// model can hold edits that are not applied until the popup closes.
    /// </summary>
    public class ReportFilterStateViewModel : ObservableObject, IActiveReportFilterProvider
    {
        /// <summary>
        /// Receives the persisted state info after every applied change, from SetActiveFilter.
        /// </summary>
        private readonly IReportFiltersStateChangedObserver _observer;
        /// <summary>
        /// Holds the applied filter; it stays null until a filter that changes the result has been
        /// applied, and again after a reset.
        /// </summary>
        private ReportFilter _activeFilter;

        /// <summary>
        /// Holds the file-backed filter that is active; null means the current filter is custom.
        /// </summary>
        private ReportFilterFileInfo _activeFileFilter;

        private ObservableCollection<ReportFilterCellViewModel> _filterCells = new ObservableCollection<ReportFilterCellViewModel>();
        private ReportFiltersStateInfo _filtersStateInfo;
        private ReportFilterFileDialogViewModel _fileDialog;
        private bool _isPopupOpened;
        private ReportLastFiltersDialogViewModel _lastFiltersDialogViewModel;
        /// <summary>
        /// Set only while RemoveFilterCell runs, so SetActiveFilter keeps the cell list that was
        /// already edited by removing one cell, instead of rebuilding every cell.
        /// </summary>
        private bool _reentryPreventedFromAutoApply;
        /// <summary>
        /// Set by ResetClosing so that closing the popup does not apply the editor's pending edits
        /// before the reset.
        /// </summary>
        private bool _reentryPreventedFromChild;
        /// <summary>
        /// Set by ApplyWhileClosing so the nested close does not call ApplyWhileClosing again, and
        /// so SetActiveFilter does not push the model back into the editor it was just read from.
        /// </summary>
        private bool _reentryPreventedFromOutside;
        /// <summary>
        /// Baseline for HasFilterChanged, stored as a clone of the applied filter rather than the
        /// passed instance; null until a filter has been applied.
        /// </summary>
        private ReportFilter _previousFilter;

        private RelayCommand<ReportFilterCellViewModel> _removeFilterCellCommand;
        private ReportFilterViewModel _reportFilter;

        /// <summary>
        /// The dialogs are created and wired before SetFilterFile or SetActiveFilter runs, because
        /// both paths go through the ActiveFileFilter setter, which calls LastFiltersDialog.
        /// </summary>
        public ReportFilterStateViewModel(ReportFiltersStateInfo filtersStateInfo, IReportFiltersStateChangedObserver observer)
        {
            _filtersStateInfo = filtersStateInfo;
            var filterState = ReportFiltersState.Load(filtersStateInfo);
            _observer = observer;
            // The editor starts from a clone of the saved active filter, or from a new
            // ReportFilter when nothing was saved.
            ReportFilter = new ReportFilterViewModel(filterState.ActiveFilter?.CloneByProto() ?? new ReportFilter(), true, null);

            RemoveFilterCellCommand = new RelayCommand<ReportFilterCellViewModel>(RemoveFilterCell);

            FileDialog = new ReportFilterFileDialogViewModel(this);
            FileDialog.FiltersLoaded += FileDialog_FiltersLoaded;
            FileDialog.FilterSavedAs += FileDialog_FilterSavedAs;

            LastFiltersDialog = new ReportLastFiltersDialogViewModel(filterState.LastFilters, filterState.ActiveFileFilter);
            LastFiltersDialog.UserChangedSelectedFilter += LastFiltersDialog_UserChangedSelectedFilter;

            // A saved filter file takes precedence over the saved custom filter.
            if (filterState.ActiveFileFilter != null)
            {
                SetFilterFile(filterState.ActiveFileFilter);
            }
            else
            {
                // _previousFilter is still null here, so the editor's filter is applied only if
                // HitsAllHands is false for it; otherwise ActiveFilter stays null and the observer
                // is not called.
                SetActiveFilter(ReportFilter.Model.CloneByProto());
            }

            // When the active file's info changes elsewhere, its filter is reloaded through
            // InfoChanged.
            EventAggregator.GetEvent<ReportFilterFileInfoChanged>().Subscribe(InfoChanged);
        }

        public bool IsCustomFilterSelected => ActiveFileFilter == null;

        /// <summary>
        /// Changing this alone does not apply a filter; it only raises the change notification and
        /// tells the last-filters dialog which file is selected.
        /// </summary>
        public ReportFilterFileInfo ActiveFileFilter
        {
            get => _activeFileFilter;
            set
            {
                if (_activeFileFilter != value)
                {
                    _activeFileFilter = value;
                    RaisePropertyChanged(nameof(ActiveFileFilter));

                    OnActiveFilterFileChanged(value);
                }
            }
        }

        public ReportFilterViewModel ReportFilter
        {
            get => _reportFilter;
            set
            {
                _reportFilter = value;
                RaisePropertyChanged(nameof(ReportFilter));
            }
        }

        public ObservableCollection<ReportFilterCellViewModel> FilterCells
        {
            get => _filterCells;
            set
            {
                _filterCells = value;
                RaisePropertyChanged(nameof(FilterCells));
            }
        }

        public ReportFilterFileDialogViewModel FileDialog
        {
            get => _fileDialog;
            set
            {
                _fileDialog = value;
                RaisePropertyChanged(nameof(FileDialog));
            }
        }

        public ReportLastFiltersDialogViewModel LastFiltersDialog
        {
            get => _lastFiltersDialogViewModel;
            set
            {
                _lastFiltersDialogViewModel = value;
                RaisePropertyChanged(nameof(LastFiltersDialog));
            }
        }

        /// <summary>
        /// The notification is always raised, but the apply-on-close logic runs only when the value
        /// actually changes.
        /// </summary>
        public bool IsPopupOpened
        {
            get => _isPopupOpened;
            set
            {
                var hasChanged = _isPopupOpened != value;
                _isPopupOpened = value;
                RaisePropertyChanged(nameof(IsPopupOpened));
                if (hasChanged)
                {
                    OnParentIsPopupOpenedChanged(!value, value);
                }
            }
        }

        /// <summary>
        /// Each get returns a new command instance.
        /// </summary>
        public ICommand ApplyFilterCommand => new RelayCommand(ApplyWhileClosing);
        public ICommand ResetFilterCommand => new RelayCommand(ResetClosing);

        public RelayCommand<ReportFilterCellViewModel> RemoveFilterCellCommand
        {
            get => _removeFilterCellCommand;
            set
            {
                _removeFilterCellCommand = value;
            }
        }

        /// <summary>
        /// The flag must be set before the popup closes, because the close would otherwise apply
        /// the editor's edits through OnParentIsPopupOpenedChanged before ResetFilter clears them.
        /// </summary>
        private void ResetClosing()
        {
            _reentryPreventedFromChild = true;
            IsPopupOpened = false;
            ResetFilter();
            _reentryPreventedFromChild = false;
        }

        /// <summary>
        /// Closing the popup here triggers OnParentIsPopupOpenedChanged, and the flag stops it from
        /// calling this method again. The editor's model is applied as a custom filter only when it
        /// differs from the last applied one.
        /// </summary>
        private void ApplyWhileClosing()
        {
            _reentryPreventedFromOutside = true;
            IsPopupOpened = false;

            var filter = ReportFilter?.GetModel();
            if (HasFilterChanged(filter))
            {
                SetFilter(filter);
            }

            _reentryPreventedFromOutside = false;
        }

        /// <summary>
        /// Drops the cell from the list directly, resets that one condition on the editor's model
        /// through the cell's clear action, and applies the result as a custom filter. The flag
        /// keeps the other cells as they are.
        /// </summary>
        private void RemoveFilterCell(ReportFilterCellViewModel cellVm)
        {
            _reentryPreventedFromAutoApply = true;
            FilterCells.Remove(cellVm);
            var filter = ReportFilter.GetModel();
            cellVm.ClearValueAction(filter);
            ActiveFileFilter = null;
            // The ActiveFileFilter setter calls this only when the value changes, so the explicit
            // call also covers the case where the filter was already custom.
            LastFiltersDialog.HandleActiveFilterSwitched(null);
            SetFilter(filter);
            _reentryPreventedFromAutoApply = false;
        }

        /// <summary>
        /// Closing the popup by any means other than reset or apply, for example by clicking
        /// outside it, applies the editor's edits.
        /// </summary>
        private void OnParentIsPopupOpenedChanged(bool value, bool isPopupOpened)
        {
            if (!isPopupOpened && !_reentryPreventedFromOutside && !_reentryPreventedFromChild)
            {
                ApplyWhileClosing();
            }
        }

        private void OnActiveFilterFileChanged(ReportFilterFileInfo value)
        {
            LastFiltersDialog.HandleActiveFilterSwitched(ActiveFileFilter);
        }

        /// <summary>
        /// An empty or null result is ignored. Otherwise the dialog records the loaded files and
        /// the first one becomes the active filter.
        /// </summary>
        private void FileDialog_FiltersLoaded(List<ReportFilterFileInfo> filters)
        {
            if (filters == null || filters.Count == 0)
            {
                return;
            }

            LastFiltersDialog.HandleFiltersLoaded(filters);
            SetFilterFile(filters.First(), true);
        }

        /// <summary>
        /// The dialog is told about a rename only when an earlier path existed and it differs from
        /// the new one. Assigning ActiveFileFilter marks the saved file as selected but does not
        /// reapply its filter.
        /// </summary>
        private void FileDialog_FilterSavedAs(ReportFilterSavedAsEventArgs args)
        {
            if (args.NewPath != args.PreviousPath && args.PreviousPath != null)
            {
                LastFiltersDialog.HandleFilterFileNameChanged(args.ReportFilterFileInfo, args.PreviousPath);
            }

            if (ActiveFileFilter == null)
            {
                LastFiltersDialog.HandleActiveFilterSwitched(args.ReportFilterFileInfo);
            }

            ActiveFileFilter = args.ReportFilterFileInfo;
        }

        private void LastFiltersDialog_UserChangedSelectedFilter(ReportFilterFileInfo file)
        {
            SetFilterFile(file);
        }

        /// <summary>
        /// Only changes to the info object of the file that is currently active cause a reload.
        /// </summary>
        private void InfoChanged(ReportFilterFileInfo x)
        {
            if (x != null && x == ActiveFileFilter)
            {
                ReloadActiveFileFilter();
            }
        }

        /// <summary>
        /// The file's filter is reapplied only when it differs from the last applied filter.
        /// </summary>
        private void ReloadActiveFileFilter()
        {
            if (HasFilterChanged(ActiveFileFilter.Filter))
            {
                SetFilterFile(ActiveFileFilter, true);
            }
        }

        /// <summary>
        /// When HasFilterChanged(null) is false (nothing was applied, or the applied filter hits
        /// all hands), SetActiveFilter(null) returns early, so the editor is reset here directly
        /// with a new ReportFilter. Otherwise SetActiveFilter(null) clears the cells, sets
        /// ActiveFilter to null, resets the editor and notifies the observer.
        /// </summary>
        private void ResetFilter()
        {
            ActiveFileFilter = null;
            if (!HasFilterChanged(null))
            {
                UpdateReportFilter(null);
            }

            SetActiveFilter(null);
        }

        /// <summary>
        /// Applying a filter from the editor or from a cell removal always makes it custom, so any
        /// active file is deselected first.
        /// </summary>
        private void SetFilter(ReportFilter value)
        {
            ActiveFileFilter = null;
            SetActiveFilter(value);
        }

        /// <summary>
        /// Applies a clone of the file's filter rather than the file's own instance; a null value
        /// clears the filter. The second parameter does not affect the result.
        /// </summary>
        private void SetFilterFile(ReportFilterFileInfo value, bool doNotTrack = true)
        {
            ActiveFileFilter = value;
            SetActiveFilter(value != null ? value.Filter.CloneByProto() : null);
        }

        /// <summary>
        /// Returns without effect when both filters are null or HasFilterChanged reports no change.
        /// The cells are rebuilt from the new filter before the baseline is replaced, the editor is
        /// synced unless the filter came from the editor, and the observer always gets the
        /// refreshed state info.
        /// </summary>
        private void SetActiveFilter(ReportFilter filter)
        {
            if ((filter == null && _previousFilter == null) || !HasFilterChanged(filter))
            {
                return;
            }

            if (!_reentryPreventedFromAutoApply)
            {
                UpdateFilterCells(filter);
            }

            _previousFilter = filter?.CloneByProto();
            ActiveFilter = filter;

            if (!_reentryPreventedFromOutside)
            {
                UpdateReportFilter(filter);
            }

            _observer.OnReportFiltersStateChanged(GetFilterStateInfo(), true);
        }

        /// <summary>
        /// Only SetActiveFilter assigns this, through the private setter.
        /// </summary>
        public ReportFilter ActiveFilter
        {
            get => _activeFilter;
            private set => _activeFilter = value;
        }

        public string ActiveFilterFilePath => ActiveFileFilter?.FileName;

        /// <summary>
        /// Null and a filter for which HitsAllHands is true count as the same "no filter". For
        /// example, with a null baseline a new filter counts as changed only if it is non-null and
        /// does not hit all hands. When both are set, Equals decides.
        /// </summary>
        private bool HasFilterChanged(ReportFilter newFilter)
        {
            if (_previousFilter == null)
            {
                return newFilter != null && !newFilter.HitsAllHands();
            }

            if (newFilter == null)
            {
                return !_previousFilter.HitsAllHands();
            }

            return !newFilter.Equals(_previousFilter);
        }

        /// <summary>
        /// A null value becomes a new ReportFilter, so the editor never holds a null model. The
        /// editor is created here if it does not exist yet.
        /// </summary>
        private void UpdateReportFilter(ReportFilter value)
        {
            if (value == null)
            {
                value = new ReportFilter();
            }

            if (ReportFilter != null)
            {
                // Both the Model assignment and SetModel are applied to the same instance.
                ReportFilter.Model = value;
                ReportFilter.SetModel(value);
            }
            else
            {
                ReportFilter = new ReportFilterViewModel(value, true, null);
            }
        }

        /// <summary>
        /// Clearing first means a null filter leaves the list empty.
        /// </summary>
        private void UpdateFilterCells(ReportFilter filter)
        {
            FilterCells.Clear();

            if (filter != null)
            {
                FilterCells.AddRange(FromFilter(filter));
            }
        }

        /// <summary>
        /// The same info object is reused and changed on every call, and it is created lazily if
        /// the constructor got null.
        /// </summary>
        private ReportFiltersStateInfo GetFilterStateInfo()
        {
            if (_filtersStateInfo == null)
            {
                _filtersStateInfo = new ReportFiltersStateInfo();
            }

            // A custom filter is persisted only when no file is active and the applied filter is
            // non-null and does not hit all hands; in every other case it is stored as null.
            _filtersStateInfo.CustomFilter = ActiveFileFilter == null && ActiveFilter != null && !ActiveFilter.HitsAllHands() ? ActiveFilter : null;
            _filtersStateInfo.ActiveFilterFile = ActiveFilterFilePath;
            // Stores the file names of the last-filters list, in its order.
            _filtersStateInfo.LastFiltersFiles = LastFiltersDialog.LastFilters.Select(x => x.Model.FileName).ToList();
            return _filtersStateInfo;
        }

        /// <summary>
        /// This is an iterator, so cells are produced lazily when FilterCells.AddRange enumerates
        /// them. Each condition is compared with a new default ReportFilter. Each cell gets a label
        /// and a clear action that sets that one condition back to the default's value, or to null,
        /// zero or false.
        /// </summary>
        private IEnumerable<ReportFilterCellViewModel> FromFilter(ReportFilter filter)
        {
            var defaultFilter = new ReportFilter();
            var defReportHandDataFilter = defaultFilter.ReportHandDataFilter;
            var defTournamentInfoFilter = defaultFilter.TournamentInfoFilter;

            var reportHandDataFilter = filter.ReportHandDataFilter;
            var tournamentInfoFilter = filter.TournamentInfoFilter;

            if (reportHandDataFilter.Room != defReportHandDataFilter.Room)
            {
                // Room.Value is read only after Room has been found to differ from the default.
                yield return new ReportFilterCellViewModel($"{Properties.Poker.Room}: {RoomAttributeExtensions.GetName(reportHandDataFilter.Room.Value)}", f => f.ReportHandDataFilter.Room = defReportHandDataFilter.Room);
            }

            // Range conditions are compared with the default's range through Overlaps, with
            // tolerance 1e-05, rather than by equality; the label uses the rounded text of the
            // range.
            if (!reportHandDataFilter.FishCount.Overlaps(defReportHandDataFilter.FishCount, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.FishCount}: {reportHandDataFilter.FishCount.ToStringRounded()}", f => f.ReportHandDataFilter.FishCount = defReportHandDataFilter.FishCount);
            }

            if (!reportHandDataFilter.BbAmount.Overlaps(defReportHandDataFilter.BbAmount, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.BigBlindSize}: {reportHandDataFilter.BbAmount.ToStringRounded()}", f => f.ReportHandDataFilter.BbAmount = defReportHandDataFilter.BbAmount);
            }

            if (!reportHandDataFilter.PlayersInHand.Overlaps(defReportHandDataFilter.PlayersInHand, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.PlayersInHand}: {reportHandDataFilter.PlayersInHand.ToStringRounded()}", f => f.ReportHandDataFilter.PlayersInHand = defReportHandDataFilter.PlayersInHand);
            }

            if (!reportHandDataFilter.TableSize.Overlaps(defReportHandDataFilter.TableSize, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.TableSize}: {reportHandDataFilter.TableSize.ToStringRounded()}", f => f.ReportHandDataFilter.TableSize = defReportHandDataFilter.TableSize);
            }

            if (!reportHandDataFilter.InitialStacksize.Overlaps(defReportHandDataFilter.InitialStacksize, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.PopupHudEditor.InitialStacksize}: {reportHandDataFilter.InitialStacksize.ToStringRounded()}", f => f.ReportHandDataFilter.InitialStacksize = defReportHandDataFilter.InitialStacksize);
            }

            // Distance to fish is compared with null, not with the default filter.
            if (reportHandDataFilter.DistanceToFish != null)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.DistanceToFish}: {reportHandDataFilter.DistanceToFish}", f => f.ReportHandDataFilter.DistanceToFish = null);
            }

            if (!reportHandDataFilter.MaxFishVpip.Overlaps(defReportHandDataFilter.MaxFishVpip, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.FishVpip}: {reportHandDataFilter.MaxFishVpip.ToStringRounded()}",
                    f => f.ReportHandDataFilter.MaxFishVpip = defReportHandDataFilter.MaxFishVpip);
            }

            if (!reportHandDataFilter.CurrentSessionLengthMinutes.Overlaps(defReportHandDataFilter.CurrentSessionLengthMinutes, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.CurrentSessionLengthMinutes}: {reportHandDataFilter.CurrentSessionLengthMinutes.ToStringRounded()}",
                    f => f.ReportHandDataFilter.CurrentSessionLengthMinutes = defReportHandDataFilter.CurrentSessionLengthMinutes);
            }

            // Any non-zero hour marks the condition as set. With left 8 and right 17, the label
            // ends in "08:00-17:00". Clearing it sets both hours back to 0.
            if (reportHandDataFilter.DatePlayedHourLeft != 0 || reportHandDataFilter.DatePlayedHourRight != 0)
            {
                yield return new ReportFilterCellViewModel(
                    $"{Properties.Poker.DateTimeHourPlayed}: {reportHandDataFilter.DatePlayedHourLeft.ToString("00")}:00-{reportHandDataFilter.DatePlayedHourRight.ToString("00")}:00",
                    f =>
                    {
                        f.ReportHandDataFilter.DatePlayedHourLeft = 0;
                        f.ReportHandDataFilter.DatePlayedHourRight = 0;
                    });
            }

            // Each flag below produces a cell with the flag's plain label while it is true, and
            // clearing the cell sets the flag back to false.
            if (reportHandDataFilter.IsZoom)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsZoom,
                    f => { f.ReportHandDataFilter.IsZoom = false; });
            }

            if (reportHandDataFilter.IsCap)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsCap,
                    f => { f.ReportHandDataFilter.IsCap = false; });
            }

            if (reportHandDataFilter.IsRegularTable)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.RegularTable, f => { f.ReportHandDataFilter.IsRegularTable = false; });
            }

            if (reportHandDataFilter.IsLimit)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsLimit, f => { f.ReportHandDataFilter.IsLimit = false; });
            }

            if (reportHandDataFilter.IsPotLimit)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsPotLimit, f => { f.ReportHandDataFilter.IsPotLimit = false; });
            }

            if (reportHandDataFilter.IsNoLimit)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsNoLimit, f => { f.ReportHandDataFilter.IsNoLimit = false; });
            }

            if (reportHandDataFilter.IsTexasHoldem)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsHoldem, f => { f.ReportHandDataFilter.IsTexasHoldem = false; });
            }

            if (reportHandDataFilter.IsShortDeckFamily)
            {
                // The combo rules description is appended to the label only when the rules are not
                // the default, and clearing the cell resets both the family flag and the rules.
                yield return new ReportFilterCellViewModel(Properties.Poker.IsShortDeckFamily + (reportHandDataFilter.ShortDeckComboRules == default ? null : ": " + reportHandDataFilter.ShortDeckComboRules.ToDescription()),
                    f =>
                    {
                        f.ReportHandDataFilter.IsShortDeckFamily = false;
                        f.ReportHandDataFilter.ShortDeckComboRules = default;
                    });
            }

            if (reportHandDataFilter.IsOmaha)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsOmaha, f => { f.ReportHandDataFilter.IsOmaha = false; });
            }

            if (reportHandDataFilter.IsOmahaFive)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsOmahaFive, f => { f.ReportHandDataFilter.IsOmahaFive = false; });
            }

            // Rebuys live on the top-level filter, not on the hand data filter, so their clear
            // action resets the filter's own RebuysRange.
            if (!filter.IsRebuysRangeDefault)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.Rebuys}: {filter.RebuysRange.ToStringRounded()}", f => f.RebuysRange = defaultFilter.RebuysRange);
            }

            // Only a non-null showdown value yields a cell, and the label shows that value.
            if (reportHandDataFilter.WentToShowdown != null)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.WentToShowdown}: {reportHandDataFilter.WentToShowdown.Value}",
                    f => f.ReportHandDataFilter.WentToShowdown = null);
            }

            if (reportHandDataFilter.SomeonePostedBlindsOutOfQueue)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.BlindPostersOutOfQueue, f => f.ReportHandDataFilter.SomeonePostedBlindsOutOfQueue = false);
            }

            if (reportHandDataFilter.WonHand)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.WonHand,
                    f => f.ReportHandDataFilter.WonHand = false);
            }

            if (reportHandDataFilter.IsInPositionFlop)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsInPositionFlop, f => f.ReportHandDataFilter.IsInPositionFlop = false);
            }

            if (reportHandDataFilter.IsOutOfPositionFlop)
            {
                yield return new ReportFilterCellViewModel(Properties.Poker.IsOutOfPositionOnFlop, f => f.ReportHandDataFilter.IsOutOfPositionFlop = false);
            }

            // Position sets are compared with the default's sets, and the label uses their
            // description.
            if (reportHandDataFilter.PlayerPositions != defReportHandDataFilter.PlayerPositions)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.Positions}: {reportHandDataFilter.PlayerPositions.GetDescription()}",
                    f => f.ReportHandDataFilter.PlayerPositions = defReportHandDataFilter.PlayerPositions);
            }

            if (reportHandDataFilter.PositionsOfFirstRaiser != defReportHandDataFilter.PositionsOfFirstRaiser)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.FirstRaiserPositionLower}: {reportHandDataFilter.PositionsOfFirstRaiser.GetDescription()}",
                    f => f.ReportHandDataFilter.PositionsOfFirstRaiser = defReportHandDataFilter.PositionsOfFirstRaiser);
            }

            // A null range and an empty range both count as unset, and the label is the range text
            // passed through CutOverflow(50).
            if (reportHandDataFilter.PreflopRange != null && !reportHandDataFilter.PreflopRange.IsEmpty)
            {
                yield return new ReportFilterCellViewModel(reportHandDataFilter.PreflopRange.ToRangeString().CutOverflow(50),
                    f => f.ReportHandDataFilter.PreflopRange = null);
            }

            // Action cells are built by the editor's action filter from the model's action filter,
            // so ReportFilter must be non-null when this iterator is enumerated.
            foreach (var cell in ReportFilter.ReportHandDataFilter.ActionFilter.ToFilterCells(reportHandDataFilter.ActionFilter))
            {
                yield return cell;
            }

            // Tournament conditions follow, compared against the default tournament info filter in
            // the same way as the hand data conditions.
            if (!tournamentInfoFilter.BuyIn.Overlaps(defTournamentInfoFilter.BuyIn, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.BuyIn}: {tournamentInfoFilter.BuyIn.ToStringRounded()}",
                    f => f.TournamentInfoFilter.BuyIn = defTournamentInfoFilter.BuyIn);
            }

            if (tournamentInfoFilter.Room != defTournamentInfoFilter.Room)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.Room}: {RoomAttributeExtensions.GetName(tournamentInfoFilter.Room.Value)}", f => f.TournamentInfoFilter.Room = defTournamentInfoFilter.Room);
            }

            if (!tournamentInfoFilter.InitialStacksizeInBb.Overlaps(defTournamentInfoFilter.InitialStacksizeInBb, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.InitialTrnyStacksizeInBb}: {tournamentInfoFilter.InitialStacksizeInBb.ToStringRounded()}",
                    f => f.TournamentInfoFilter.InitialStacksizeInBb = defTournamentInfoFilter.InitialStacksizeInBb);
            }

            if (!tournamentInfoFilter.TotalPlayers.Overlaps(defTournamentInfoFilter.TotalPlayers, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.TotalPlayerInTrny}: {tournamentInfoFilter.TotalPlayers.ToStringRounded()}",
                    f => f.TournamentInfoFilter.TotalPlayers = defTournamentInfoFilter.TotalPlayers);
            }

            if (!tournamentInfoFilter.TableSize.Overlaps(defTournamentInfoFilter.TableSize, 1e-05))
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.TableSize}: {tournamentInfoFilter.TableSize.ToStringRounded()}",
                    f => f.TournamentInfoFilter.TableSize = defTournamentInfoFilter.TableSize);
            }

            // A tournament id of 0 means no id is set, and clearing the cell sets it back to 0.
            if (tournamentInfoFilter.TournamentId != 0)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.TournamentId}: {tournamentInfoFilter.TournamentId}",
                    f => f.TournamentInfoFilter.TournamentId = 0);
            }

            // The bounty cell appears while HasBounty is true, and clearing it sets the flag to
            // false.
            if (tournamentInfoFilter.HasBounty)
            {
                yield return new ReportFilterCellViewModel($"{Properties.Poker.HasBounty}",
                    f => f.TournamentInfoFilter.HasBounty = false);
            }
        }
    }
}
