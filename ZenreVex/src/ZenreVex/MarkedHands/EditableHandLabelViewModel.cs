/*
 * Extends the label view model with a colour picker. SetModel seeds the picker from the label's
 * colour, and GetModel copies the name and the picked colour back into the given label.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.MarkedHands
{
    public class EditableHandLabelViewModel : HandLabelViewModel
    {
        private ColorPickerViewModel colorPicker;

        public EditableHandLabelViewModel(HandLabel model) : this(model, true)
        {
                
        }

        public EditableHandLabelViewModel(HandLabel model, bool setModel, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(HandLabel model)
        {
            base.SetModel(model);
            ColorPicker = new ColorPickerViewModel(model.Color);
        }

        public override HandLabel GetModel(HandLabel model)
        {
            // Only Name and Color are written; Id stays as the passed model has it, so references
            // by id keep pointing at the same label.
            model.Name = Name;
            model.Color = ColorPicker.SelectedColor;
            return model;
        }

        public ColorPickerViewModel ColorPicker
        {
            get => colorPicker;
            set
            {
                colorPicker = value;
                RaisePropertyChanged(nameof(ColorPicker));
            }
        }
    }
}
