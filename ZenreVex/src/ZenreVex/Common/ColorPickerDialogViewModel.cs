/*
 * Holds the state behind a color picker dialog: preset colors, a recent-colors collection from
 * ConfigColorPicker.I, a ColorCanvas and the selected color string. Colors chosen through
 * SelectColorCommand or the canvas both pass through the SelectedColor setter, which raises
 * SelectedColorChanged and then PropertyChanged. OnClose, which ColorPickerViewModel calls when
 * IsExpanded goes from true to false, records the selection, saves the configuration and raises
 * Closing.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// ViewModel to manipulate views displayed by <see cref="ColorPickerViewModel"/>
    /// </summary>
    public class ColorPickerDialogViewModel : global::Common.ObservableObject
    {
        string _previousColor;
        string _selectedColor;
        List<string> availableColors;
        ColorCanvas cc;
        ObservableCollection<string> lastColors;

        public delegate void OnSelectedColorChanged(string newColor);

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check
        /// when nobody subscribes.
        /// </summary>
        public event OnSelectedColorChanged SelectedColorChanged = delegate { };
        public event Action<ColorPickerDialogViewModel> Closing = delegate { };

        public ColorPickerDialogViewModel()
        {
            // Recent colors come from the shared ConfigColorPicker.I settings object, and preset
            // colors come from the static ConfigColorPicker.AvailableColors.
            this.LastColors = ConfigColorPicker.I.LastSelectedColorsObservable;
            this.AvailableColors = ConfigColorPicker.AvailableColors;

            // The canvas is built through DispatcherHelper.InvokeIfNotSTA at Normal priority, and
            // CreateColorCanvas also hooks up its completion handler.
            DispatcherHelper.InvokeIfNotSTA(() => { CreateColorCanvas(); }, DispatcherPriority.Normal);

            this.OnInitialize();
        }

        /// <summary>
        /// Available colors
        /// </summary>
        public List<string> AvailableColors
        {
            get { return availableColors; }
            set { availableColors = value; }
        }

        /// <summary>
        /// 数字颜色调色板
        /// </summary>
        public ColorCanvas ColorCanvas
        {
            get { return cc; }
            set { cc = value; }
        }

        /// <summary>
        /// 最后选择的颜色
        /// </summary>
        public ObservableCollection<string> LastColors
        {
            get { return lastColors; }
            set
            {
                lastColors = value;
                RaisePropertyChanged("LastColors");
            }
        }

        /// <summary>
        /// 所选颜色
        /// </summary>
        public string SelectedColor
        {
            get { return _selectedColor; }
            // There is no equality check, so every assignment raises SelectedColorChanged and then
            // PropertyChanged, even when the value is unchanged.
            set
            {
                _selectedColor = value;
                SelectedColorChanged(value);

                RaisePropertyChanged("SelectedColor");
            }
        }


        void OnInitialize()
        {
            this.SelectColorCommand = new RelayCommand<string>(this.OnNewColorSelected);
        }

        /// <summary>
        /// An Command to select a new Color from the list of preselected colors
        /// </summary>
        public RelayCommand<string> SelectColorCommand { get; set; }

        public void OnClose()
        {
            // With no selection nothing is recorded or saved, but Closing is still raised below.
            if (this.SelectedColor != null)
            {
                ConfigColorPicker.I.AddToLastSelection(this.SelectedColor);
                ConfigColorPicker.I.Save();

                _previousColor = this.SelectedColor;
            }

            Closing(this);
        }

        private void CreateColorCanvas()
        {
            ColorCanvas = new ColorCanvas();
            ColorCanvas.SelectingColorCompleted += CreateColorCanvasSelectingColorCompleted;
        }

        private void CreateColorCanvasSelectingColorCompleted()
        {
            // Compares the string form of the canvas color with the current selection, so
            // finishing a pick on the color already selected does not raise SelectedColorChanged
            // again.
            if (SelectedColor != ColorCanvas.SelectedColor.ToString())
            {
                SelectedColor = ColorCanvas.SelectedColor.ToString();
            }
        }

        /// <summary>
        /// Handles SelectColorCommand; the command parameter is the chosen color string, and it
        /// goes through the SelectedColor setter so that listeners are notified.
        /// </summary>
        private void OnNewColorSelected(string newColor)
        {
            this.SelectedColor = newColor;
        }
    }
}
