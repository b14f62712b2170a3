/*
 * Backs the replayer's hand list: it wraps the supplied hand ids and loaded hands in a
 * ReplayerHandsCollection, tracks the selected item and its index, and exposes commands to step
 * through, remove, mark, filter, export and inspect hands. Every selection change goes through the
 * SelectedHand setter, which keeps selectedHandIndex in step and raises SelectedHandChanged with
 * the item's model. Marking is kept in sync both ways: local commands update the item and the
 * marked-hands provider, while HandMarked and HandUnmarked events from elsewhere update matching
 * items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Database.Providers;
using ZenreVex.DataView;
using ZenreVex.MarkedHands;
using Common;
using HandModels;

namespace ZenreVex.Replayer
{
    public class ReplayerHandListViewModel : ObservableObject, IReplayerHandListNavigationStateProvider, IReplayerHandListNavigationObserver
    {
        /// <summary>
        /// Position of the selected hand in Hands, used by the next/previous commands; it is -1
        /// after a null selection attempt and 0 before any selection.
        /// </summary>
        int selectedHandIndex;
        /// <summary>
        /// Set while this view model marks or unmarks a hand itself, so MakeHand and UnmakeHand
        /// skip the event for a change already applied to the item.
        /// </summary>
        bool _isHandMarking;
        /// <summary>
        /// Set while an export runs; the export command's CanExecute checks it so a second export
        /// cannot start meanwhile.
        /// </summary>
        bool _isFilterApplying;
        /// <summary>
        /// Set only around Hands.RemoveAt; while it is set, the SelectedHand setter drops any
        /// assignment so the selection is chosen only by the code that follows the removal.
        /// </summary>
        bool _isClosing;

        private readonly IMarkedHandsProvider _markedHandsProvider;

        /// <summary>
        /// Ids of all hands passed in, unchanged by filtering; export and the hand details window
        /// use it when it has entries.
        /// </summary>
        List<HandIdViewProps> _fullListOfHands;
        public event Action<ReplayerHandListItem> SelectedHandChanged;

        private ReplayerHandsCollection hands;
        public ReplayerHandsCollection Hands
        {
            get => hands;
            set
            {
                hands = value;
                RaisePropertyChanged(nameof(Hands));
            }
        }

        private ReplayerHandListItemViewModel selectedHand;
        public ReplayerHandListItemViewModel SelectedHand
        {
            get => selectedHand;
            set
            {
                // A rejected assignment leaves selectedHand, selectedHandIndex and the change
                // events untouched.
                if (_isClosing)
                    return;

                if (value == null)
                {
                    LogSessions.Replayer.LogError($"SelectedHand can't be null\n{new StackTrace()}");
                    return;
                }

                // SelectedHandChanged fires only when the reference differs, but PropertyChanged
                // is raised on every accepted assignment, even the same item.
                bool isHandChanged = selectedHand != value;

                selectedHand = value;
                selectedHandIndex = Hands.IndexOf(value);

                if (isHandChanged)
                    OnSelectedHandChanged();

                RaisePropertyChanged(nameof(SelectedHand));
            }
        }

        public ICommand RemoveSelectedHandCommand { get; set; }
        public ICommand MarkSelectedHandCommand { get; set; }
        public ICommand UnmarkSelectedHandCommand { get; set; }
        public ICommand ExportAllHandsCommand { get; set; }
        public ICommand NextHandCommand { get; set; }
        public ICommand PreviousHandCommand { get; set; }
        public ICommand ShowSelectedHandHistoryCommand { get; set; }
        public ICommand FilterHandsByCurrentTableCommand { get; set; }
        public ICommand ClearFilterCommand { get; set; }
        public ICommand HandDetailsCommand { get; set; }

        public ReplayerHandListViewModel(List<HandIdViewProps> hands, int selectedHandId,
            List<HandViewProps> initialHands, HandRecord selectedHand = null)
        {
            _markedHandsProvider = Workflow.GetOrThrow<IMarkedHandsProvider>();

            if (hands == null)
                throw new ArgumentNullException(nameof(hands));

            _fullListOfHands = hands;
            Hands = new ReplayerHandsCollection(hands, initialHands);

            // Selection priority: an explicit nonzero id, then the item whose GameNumber matches
            // selectedHand, then the first hand; with an empty list nothing is selected.
            if (selectedHandId == 0)
            {
                if (selectedHand != null)
                {
                    var item = Hands.FirstOrDefault(h => h.Model.Hand.GameNumber == selectedHand.GameNumber);
                    if (item != null)
                        OnSelectedHandChanged(item);
                    else if (Hands.Count > 0)
                        OnSelectedHandChanged(Hands.First());
                }
                else if (Hands.Count > 0)
                {
                    OnSelectedHandChanged(Hands.First());
                }
            }
            else
            {
                // If no item has this id, GetHand returns null, the setter logs and ignores it,
                // and selectedHandIndex becomes -1.
                OnSelectedHandChanged(GetHand(selectedHandId));
            }

            Workflow.EventAggregator.GetEvent<HandMarked>().Subscribe(MakeHand);
            Workflow.EventAggregator.GetEvent<HandUnmarked>().Subscribe(UnmakeHand);

            RemoveSelectedHandCommand = new RelayCommand(RemoveSelectedHandExecute, () => SelectedHand != null && Hands.Count > 1);
            MarkSelectedHandCommand = new RelayCommand(MarkSelectedHandExecute, () => SelectedHand != null && !SelectedHand.IsMarked);
            UnmarkSelectedHandCommand = new RelayCommand(UnmarkSelectedHandExecute, () => SelectedHand != null && SelectedHand.IsMarked);
            ShowSelectedHandHistoryCommand = new RelayCommand(ShowSelectedHandHistoryExecute, () => SelectedHand != null);
            ExportAllHandsCommand = new RelayCommand(ExportAllHandsExecute, () => Hands.Count > 0 && !_isFilterApplying);
            // Example with 5 hands: at index 3 the check is 5 > 4, so it is enabled; at index 4 it
            // is 5 > 5, so it is disabled; at -1 it selects the first hand.
            NextHandCommand = new RelayCommand(OnNextHand, () => Hands.Count > selectedHandIndex + 1);
            PreviousHandCommand = new RelayCommand(OnPreviousHand, () => Hands.Count > 0 && selectedHandIndex > 0);
            FilterHandsByCurrentTableCommand = new RelayCommand(FilterByCurrentTable, () => Hands.Count > 0 && SelectedHand != null);
            ClearFilterCommand = new RelayCommand(ClearFilter, () => Hands?.Filter != null);

            HandDetailsCommand = new RelayCommand(ShowHandDetailsWindow, () => SelectedHand != null);
        }

        public void RemoveSelectedHandExecute()
        {
            if (SelectedHand != null)
            {
                // With 5 hands, removing index 4 leaves 4 hands and selects Min(4, 3) = 3, the new
                // last; removing index 1 selects the hand that moved into index 1.
                var handIndex = Hands.IndexOf(SelectedHand);

                if (handIndex != -1)
                {
                    _isClosing = true;
                    Hands.RemoveAt(handIndex);
                    _isClosing = false;

                    if (Hands.Count > 0)
                        SelectedHand = Hands[Math.Min(handIndex, Hands.Count - 1)];
                }
            }
        }

        public void MarkSelectedHandExecute()
        {
            // The flag is raised before the provider call so that, if the provider publishes
            // HandMarked during the call, MakeHand ignores it.
            _isHandMarking = true;
            if (SelectedHand != null)
            {
                SelectedHand.IsMarked = true;
                _markedHandsProvider.Mark(SelectedHand.Model.Hand);
            }
            _isHandMarking = false;
        }

        public void UnmarkSelectedHandExecute()
        {
            _isHandMarking = true;
            if (SelectedHand != null)
            {
                SelectedHand.IsMarked = false;
                _markedHandsProvider.Unmark(SelectedHand.Model.Hand);
            }
            _isHandMarking = false;
        }

        public void ShowSelectedHandHistoryExecute()
        {
            if (SelectedHand != null)
            {
                var showHandHistoryService = Workflow.GetOrThrow<IShowHandHistoryService>();
                showHandHistoryService.ShowHandHistory(SelectedHand.Model.Hand._handHistory, true);
            }
        }

        public async void ExportAllHandsExecute()
        {
            if (this.Hands.Count > 0)
            {
                try
                {
                    _isFilterApplying = true;
                    // Prefers the unfiltered id list, so all hands passed in are exported
                    // regardless of any active filter; with no ids it exports the hand records
                    // currently in Hands.
                    if (_fullListOfHands.Count > 0)
                    {
                        await new ExportHandsHelper().ExportWithDialog(_fullListOfHands.Select(h => h.HandId),
                                Workflow.Get<TournamentSummaryRepository>(), false);
                    }
                    else
                    {
                        await new ExportHandsHelper().ExportWithDialog(Hands.Select(h => h.Model.Hand),
                                Workflow.Get<TournamentSummaryRepository>(), false);
                    }
                }
                finally
                {
                    _isFilterApplying = false;
                }
            }
        }

        private async void FilterByCurrentTable()
        {
            if (this.SelectedHand.Model.Hand != null)
            {
                // Keeps only hands from the selected hand's table; the selected hand itself is the
                // filter's reference.
                await this.Hands.ApplyFilter(new ReplayerHandListFilter()
                {
                    FilterByTable = true,
                    TableFilterHand = SelectedHand.Model.Hand
                });

                // Reselect first item if current selected hand has been removed from list
                if (this.Hands.Count == 0)
                    throw new InvalidOperationException("At least one hand should hit filter");

                // Reselects by GameNumber because the filtered collection may hold different item
                // instances; falls back to the first item.
                this.SelectedHand = this.Hands.FirstOrDefault(SelectedHandComparer) ?? this.Hands.FirstOrDefault();
            }
        }

        private async void ClearFilter()
        {
            await this.Hands.ClearFilter();
            // After the filter is cleared, selection always moves to the first hand, not the
            // previously selected one.
            SelectedHand = this.Hands.FirstOrDefault();
        }

        private void ShowHandDetailsWindow()
        {
            var list = new List<int>();

            // With ids available and a saved hand (HandId not 0), the plot window navigates the
            // full id list lazily through a HandsCache; otherwise it navigates the hand records
            // currently in Hands.
            if (_fullListOfHands.Count > 0 && _fullListOfHands.Count > 0 && SelectedHand.Model.Hand.HandId != 0)
            {
                list = _fullListOfHands.Select(r => r.HandId).ToList();

                var selectedHandIndex = list.IndexOf(SelectedHand.Model.Hand.HandId);

                if (selectedHandIndex == -1)
                    throw new InvalidOperationException("Selected hand not found in the list");

                HandPlotService.OpenHandPlotWindow(SelectedHand.Model.Hand,
                    new HandPlotNavigationProviderLazy(list, selectedHandIndex, new HandsCache()));
            }
            else
            {
                var list2 = Hands.Select(h => h.Model.Hand).ToList();

                var selectedHandIndex = list2.IndexOf(SelectedHand.Model.Hand);

                if (selectedHandIndex == -1)
                    throw new InvalidOperationException("Selected hands not found in the list");

                HandPlotService.OpenHandPlotWindow(SelectedHand.Model.Hand, new HandPlotNavigationProvider(list2, selectedHandIndex));
            }
        }

        public void OnSelectedHandChanged(ReplayerHandListItemViewModel hand)
        {
            SelectedHand = hand;

            // When hand is null the setter has already refused it, so only the index changes and
            // the previous selectedHand stays.
            if (hand == null)
                selectedHandIndex = -1;
            else
                selectedHandIndex = Hands.IndexOf(hand);
        }

        private void OnSelectedHandChanged()
        {
            // Passes the item's model, not the view model, to subscribers.
            SelectedHandChanged?.Invoke(SelectedHand.Model);
        }

        /// <summary>
        /// Handler for HandMarked raised elsewhere; hands not in the current list are ignored.
        /// </summary>
        private void MakeHand(HandRecord hand)
        {
            if (_isHandMarking == false)
            {
                var item = GetHand(hand);

                if (item != null)
                    item.IsMarked = true;
            }
        }

        private void UnmakeHand(HandRecord hand)
        {
            if (_isHandMarking == false)
            {
                var item = GetHand(hand);

                if (item != null)
                    item.IsMarked = false;
            }
        }

        private ReplayerHandListItemViewModel GetHand(ReplayerHandListItem hand)
        {
            return Hands.FirstOrDefault(h => h.Model == hand);
        }

        private ReplayerHandListItemViewModel GetHand(HandRecord hand)
        {
            // A hand matches only when both GameNumber and HandsProvider are equal.
            return Hands.FirstOrDefault(h => h.Model.Hand.GameNumber == hand.GameNumber && h.Model.Hand.HandsProvider == hand.HandsProvider);
        }

        private ReplayerHandListItemViewModel GetHand(int handId)
        {
            return Hands.FirstOrDefault(h => h.Model.Hand.HandId == handId);
        }

        public bool IsNextHandAvailable => Hands.Count > selectedHandIndex + 1;

        public bool IsPreviousHandAvailable => Hands.Count > 0 && selectedHandIndex > 0;

        /// <summary>
        /// Relies on PreviousHandCommand having checked selectedHandIndex &gt; 0; at 0 the
        /// decrement would give index -1 and the indexer would throw.
        /// </summary>
        public void OnPreviousHand()
        {
            selectedHandIndex--;
            OnSelectedHandChanged(Hands[selectedHandIndex]);
        }

        /// <summary>
        /// Relies on NextHandCommand having checked that the next index exists.
        /// </summary>
        public void OnNextHand()
        {
            selectedHandIndex++;
            OnSelectedHandChanged(Hands[selectedHandIndex]);
        }
        /// <summary>
        /// Predicate for FilterByCurrentTable; reads SelectedHand as it was before the reselection.
        /// </summary>
        bool SelectedHandComparer(ReplayerHandListItemViewModel hand)
        {
            return hand.Model.Hand.GameNumber == SelectedHand.Model.Hand.GameNumber;
        }
    }
}
