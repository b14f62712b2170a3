/*
 * Holds the editable settings for how notes are shown: two font sizes, five colors and a preview
 * element, all bound by a view through change notifications. SetModel copies a ConfigNotes into
 * these properties and wraps each color in a new ColorPickerViewModel. GetModel writes the values
 * and each picker's SelectedColor back into a given ConfigNotes. So SetModel, or a caller setting
 * every picker, must run before GetModel, or reading SelectedColor fails on a null picker.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Config
{
    public class ConfigNotesViewModel : ConfigViewModelBase<ConfigNotes>
    {
        private List<double> _availableFontSizes;
        private double _notesFontSize;
        private ColorPickerViewModel _notesForeground;
        private double _dateFontSize;
        private ColorPickerViewModel _dateForeground;
        private ColorPickerViewModel _background;
        private ColorPickerViewModel _separatorBrush;
        private ColorPickerViewModel _statNoteMarkerBrush;
        FrameworkElement _preview;

        public ConfigNotesViewModel(ConfigNotes model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // The fixed choices for a font size selector: steps of 1 from 6 to 16, then steps of 2
            // from 16 to 26, then 30 and 36. Nothing here checks that NotesFontSize or
            // DateFontSize is one of these values.
            AvailableFontSizes = new List<double>()
            {
                6,
                7,
                8,
                9,
                10,
                11,
                12,
                13,
                14,
                15,
                16,
                18,
                20,
                22,
                24,
                26,
                30,
                36
            };
        }

        /// <summary>
        /// Each call builds fresh color pickers, so a view bound to the old pickers is moved to the
        /// new ones through the change notifications each setter raises.
        /// </summary>
        public override void SetModel(ConfigNotes model)
        {
            NotesFontSize = model.NotesFontSize;
            NotesForeground = new ColorPickerViewModel(model.NotesForeground);
            DateFontSize = model.DateFontSize;
            DateForeground = new ColorPickerViewModel(model.DateForeground);
            Background = new ColorPickerViewModel(model.Background);
            SeparatorBrush = new ColorPickerViewModel(model.SeparatorBrush);
            StatNoteMarkerBrush = new ColorPickerViewModel(model.StatNoteMarkerBrush);
        }

        /// <summary>
        /// Fills the caller's model in place and returns that same instance. Only the picked colors
        /// are read back, through SelectedColor; the picker objects are not stored in the model.
        /// </summary>
        public override ConfigNotes GetModel(ConfigNotes model)
        {
            model.NotesFontSize = NotesFontSize;
            model.NotesForeground = NotesForeground.SelectedColor;
            model.DateFontSize = DateFontSize;
            model.DateForeground = DateForeground.SelectedColor;
            model.Background = Background.SelectedColor;
            model.SeparatorBrush = SeparatorBrush.SelectedColor;
            model.StatNoteMarkerBrush = StatNoteMarkerBrush.SelectedColor;
            return model;
        }


        /// <summary>
        /// This setter raises no change notification, so replacing the list after a view has bound
        /// to it does not refresh that view.
        /// </summary>
        public List<double> AvailableFontSizes { get => _availableFontSizes; set => _availableFontSizes = value; }
        public double NotesFontSize { get => _notesFontSize; set { _notesFontSize = value; RaisePropertyChanged(nameof(NotesFontSize)); } }
        public ColorPickerViewModel NotesForeground { get => _notesForeground; set { _notesForeground = value; RaisePropertyChanged(nameof(NotesForeground)); } }
        public double DateFontSize { get => _dateFontSize; set { _dateFontSize = value; RaisePropertyChanged(nameof(DateFontSize)); } }
        public ColorPickerViewModel DateForeground { get => _dateForeground; set { _dateForeground = value; RaisePropertyChanged(nameof(DateForeground)); } }
        public ColorPickerViewModel Background { get => _background; set { _background = value; RaisePropertyChanged(nameof(Background)); } }
        public ColorPickerViewModel SeparatorBrush { get => _separatorBrush; set { _separatorBrush = value; RaisePropertyChanged(nameof(SeparatorBrush)); } }
        public ColorPickerViewModel StatNoteMarkerBrush { get => _statNoteMarkerBrush; set { _statNoteMarkerBrush = value; RaisePropertyChanged(nameof(StatNoteMarkerBrush)); } }
        /// <summary>
        /// SetModel and GetModel never touch this element, so it is neither loaded from nor saved
        /// to the model.
        /// </summary>
        public FrameworkElement Preview { get => _preview; set { _preview = value; RaisePropertyChanged(nameof(Preview)); } }
    }
}
