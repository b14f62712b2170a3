using Common;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Provides a viewmodel to access a view that provides a color picker dialog
    /// </summary>
    public class ColorPickerViewModel : ObservableObject
    {
        bool isExpanded;
        ColorPickerDialogViewModel colorPickerDialog;

        string _selectedColor;

        public event ColorPickerDialogViewModel.OnSelectedColorChanged SelectedColorChanged = delegate { };
        public event Action<ColorPickerViewModel> Closing = delegate { };

        public ColorPickerViewModel(string selectedColor)
            : this()
        {
            // A null, empty or whitespace-only color falls back to "Gray".
            this.ColorPickerDialog.SelectedColor = string.IsNullOrWhiteSpace(selectedColor) ? "Gray" : selectedColor;
        }

        public ColorPickerViewModel()
        {
            this.CloseCommand = new RelayCommand(this.OnClose);
            this.ColorPickerDialog = new ColorPickerDialogViewModel();
            // The dialog's Closing is forwarded as this wrapper's own Closing event.
            this.ColorPickerDialog.Closing += this.CallClosing;

            // The default is set before the PropertyChanged handler is attached, so
            // SelectedColorChanged is not raised for it.
            this.SelectedColor = "Gray";
            this.PropertyChanged += this.ColorPickerViewModel_PropertyChanged;
            // The dialog's SelectedColorChanged handler is attached only after this line, so
            // pushing the default into the dialog does not echo back here.
            this.ColorPickerDialog.SelectedColor = SelectedColor;
            this.ColorPickerDialog.SelectedColorChanged += this.OnSelectedColorChanged_event;
        }

        /// <summary>
        /// Achieves something, when the dialog gets closed and calls the closing event
        /// </summary>
        /// <param name="cpdvm">the viewmodel to the color picker dialog</param>
        void CallClosing(ColorPickerDialogViewModel cpdvm)
        {
            this.Closing(this);
        }

        /// <summary>
        /// when the property changed
        /// </summary>
        void ColorPickerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedColor")
            {
                // Outside listeners see every SelectedColor change of this wrapper, including
                // those coming from the dialog.
                this.SelectedColorChanged?.Invoke(this.SelectedColor);
            }
        }

        /// <summary>
        /// When a new color was chosen in the color picker, define the new value
        /// </summary>
        /// <param name="newColor">the new color</param>
        void OnSelectedColorChanged_event(string newColor)
        {
            this.SelectedColor = newColor;
        }

        /// <summary>
        /// Indicates whether the color picker dialog is open or closed
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // OnClose runs only on an open-to-closed change, so setting false twice records
                // and saves the color only once.
                if (!value && this.isExpanded)
                {
                    this.ColorPickerDialog.OnClose();
                }

                isExpanded = value;

                RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// The viewmodel of the color picker dialog
        /// </summary>
        public ColorPickerDialogViewModel ColorPickerDialog
        {
            get { return colorPickerDialog; }
            set
            {
                colorPickerDialog = value;
                RaisePropertyChanged("ColorPickerDialog");
            }
        }

        /// <summary>
        /// The currently selected color
        /// </summary>
        public string SelectedColor
        {
            get
            {
                return _selectedColor;
            }
            set
            {
                _selectedColor = value;
                RaisePropertyChanged("SelectedColor");
            }
        }

        #region Commands

        public ICommand CloseCommand { get; set; }

        void OnClose()
        {
            this.IsExpanded = false;
        }

        #endregion Commands
    }
}
