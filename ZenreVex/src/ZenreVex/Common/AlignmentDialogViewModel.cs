using System;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Chooses the vertical and horizontal alignment of a cell. PreviewAlignmentChanged is raised before a change (so the
    /// old alignment can be kept for undo), AlignmentChanged after it.
    /// </summary>
    public class AlignmentDialogViewModel : ObservableObject
    {
        private VerticalAlignment verticalAlignment;
        private HorizontalAlignment horizontalAlignment;

        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> PreviewAlignmentChanged;
        public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> AlignmentChanged;

        public AlignmentDialogViewModel(VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
        {
            this.verticalAlignment = verticalAlignment;
            this.horizontalAlignment = horizontalAlignment;
        }

        public VerticalAlignment VerticalAlignment
        {
            get => verticalAlignment;
            set => Align(value, horizontalAlignment);
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get => horizontalAlignment;
            set => Align(verticalAlignment, value);
        }

        public void Align(VerticalAlignment vertical, HorizontalAlignment horizontal)
        {
            var args = new AlignmentDialogChangedEventArgs(vertical, horizontal);
            PreviewAlignmentChanged?.Invoke(this, args);
            verticalAlignment = vertical;
            horizontalAlignment = horizontal;
            RaisePropertyChanged(nameof(VerticalAlignment));
            RaisePropertyChanged(nameof(HorizontalAlignment));
            AlignmentChanged?.Invoke(this, args);
        }
    }
}
