/*
 * Represents one cell of a 13-by-13 preflop grid with its column, row, label, selection and border
 * thickness, and raises change notifications for selection and border.
 */
using Common;
using ZenreVex.Common;
using System.Windows;

namespace ZenreVex.FilterEditor
{
    public class PreflopRangeCellViewModel : ObservableObject, ISelectable
    {
        public PreflopRangeCellViewModel(int column, int row, bool isSelected)
        {
            Column = column;
            Row = row;
            IsSelected = isSelected;
            // The flat index is row * 13 + column, so row 2, column 5 gives 31.
            Abbreviation = DataView.PreflopDiagramHelper.ToPreflopCellAbbr(row * 13 + column);
        }

        public int Column { get; set; }

        public int Row { get; set; }

        public string Abbreviation { get; set; }

        private bool isSelected;
        public bool IsSelected { get => isSelected; set { isSelected = value; RaisePropertyChanged(nameof(IsSelected)); } }

        private Thickness borderThickness;
        public Thickness BorderThickness { get => borderThickness; set { borderThickness = value; RaisePropertyChanged(nameof(BorderThickness)); } }

        /// <summary>
        /// Changes IsSelected only when the value differs, so no notification is raised for an
        /// unchanged value.
        /// </summary>
        public void SetIsSelected(bool value) { if (isSelected != value) IsSelected = value; }
    }
}
