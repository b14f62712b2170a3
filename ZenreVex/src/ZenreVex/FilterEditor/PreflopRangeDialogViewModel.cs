/*
 * Holds the 169 preflop cells behind a range dialog, copying a bool[] model into cell view models
 * and back, with commands to select all, clear or invert. Every cell property change reruns a
 * check that sets IsFullPreflopRange when all cells are selected. A real flip of that flag fires
 * IsFullChanged for listeners. Model index i maps to a cell through PreflopDiagramHelper's column
 * and row for i, both on load and on save.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ZenreVex.FilterEditor
{
    public class PreflopRangeDialogViewModel : ViewModelBase<bool[]>, ISelectionScope
    {
        public ObservableCollection<PreflopRangeCellViewModel> Cells { get => cells; set { cells = value; RaisePropertyChanged(nameof(Cells)); } }

        private bool isFullPreflopRange;
        public bool IsFullPreflopRange
        {
            get => isFullPreflopRange;
            set
            {
                var changed = isFullPreflopRange != value;
                isFullPreflopRange = value;
                // IsFullChanged fires only when the flag flips, while the property notification is
                // raised on every set, including each recheck.
                if (changed) IsFullChanged();
                RaisePropertyChanged(nameof(IsFullPreflopRange));
            }
        }

        ObservableCollection<PreflopRangeCellViewModel> cells = new ObservableCollection<PreflopRangeCellViewModel>();

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action IsFullChanged = () => { };

        public PreflopRangeDialogViewModel(bool[] model, object parent = null) : base(model, false, parent)
        {
            SetModel(model);
            LoadCommands();
        }

        /// <summary>
        /// Appends to Cells without clearing them, and reads model[0] to model[168]. CheckIsFull
        /// runs after each add, so the flag can flip during loading, e.g. true after a selected
        /// first cell, then false after an unselected second.
        /// </summary>
        public override void SetModel(bool[] model)
        {
            // Initialize Preflop Cells Array
            for (int i = 0; i < 169; i++)
            {
                var cell = new PreflopRangeCellViewModel(PreflopDiagramHelper.GetColumn(i), PreflopDiagramHelper.GetRow(i), model[i]);
                Cells.Add(cell);
                cell.PropertyChanged += OnCellPropertyChanged;
                CheckIsFull();
            }
        }

        /// <summary>
        /// Writes into the given array and returns it; each entry is found by column and row, so
        /// the order of Cells does not matter.
        /// </summary>
        public override bool[] GetModel(bool[] model)
        {
            for (int i = 0; i < 169; i++)
            {
                model[i] = GetCell(PreflopDiagramHelper.GetColumn(i), PreflopDiagramHelper.GetRow(i)).IsSelected;
            }
            return model;
        }

        private void LoadCommands()
        {
            SelectAllCommand = new RelayCommand(SelectAll);
            UnselectAllCommand = new RelayCommand(UnselectAll);
            InvertCommand = new RelayCommand(InvertSelection);
        }

        public ICommand SelectAllCommand { get; set; }

        public ICommand UnselectAllCommand { get; set; }

        public ICommand InvertCommand { get; set; }

        private void InvertSelection()
        {
            Cells.ForEach(h => h.IsSelected = !h.IsSelected);
        }

        public PreflopRangeCellViewModel GetCell(int column, int row) => Cells.FirstOrDefault(h => h.Column == column && h.Row == row);

        private void SelectAll()
        {
            Cells.Where(h => !h.IsSelected).ForEach(h => h.IsSelected = true);
        }

        private void UnselectAll()
        {
            Cells.ForEach(h => h.IsSelected = false);
        }

        public void OnSelectionInitiated(SelectionInitiatedArgs args)
        {
            var cell = args.Source.Cast<PreflopRangeCellViewModel>();
            // The new value always differs from the current one, so SetIsSelected always toggles
            // the cell and raises a notification.
            cell.SetIsSelected(!cell.IsSelected);
        }

        private void CheckIsFull() => IsFullPreflopRange = Cells.All(h => h.IsSelected);

        private void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) => CheckIsFull();
    }
}
