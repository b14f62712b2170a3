/*
 * View model for a templated background. SetModel copies the name and color from the model,
 * GetModel writes them back, and a color picker feeds the Background property. Any real change to
 * Background saves the entity at once, so picking a color persists it without a separate save
 * step. EnableEditModeCommand only switches IsInEditMode on.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using System.Windows.Input;

namespace ZenreVex.Model
{
    public class TemplatedBackgroundViewModel : ViewModelBase<TemplatedBackground>, IHasEditableMode
    {
        #region Properties

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private string _background;

        public string Background
        {
            get { return _background; }
            set
            {
                // Compared before assigning, so setting the same color again, as when the picker
                // repeats a value, raises the change notice but does not save.
                var differ = _background != value;
                _background = value;

                if (differ)
                {
                    // Runs after the field is assigned, so the new value is in place when the
                    // model is taken and saved.
                    GetModel().SaveEntity();
                }

                RaisePropertyChanged(nameof(Background));
            }
        }

        private bool _isInEditMode;

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                _isInEditMode = value;
                RaisePropertyChanged(nameof(IsInEditMode));
            }
        }

        private ColorPickerViewModel _backgroundPicker = new ColorPickerViewModel();

        public ColorPickerViewModel BackgroundPicker
        {
            get { return _backgroundPicker; }
            set
            {
                _backgroundPicker = value;
                RaisePropertyChanged(nameof(BackgroundPicker));
            }
        }

        private ICommand _enableEditModeCommand;

        public ICommand EnableEditModeCommand
        {
            get { return _enableEditModeCommand; }
            set { _enableEditModeCommand = value; }
        }

        #endregion

        #region Constructors

        public TemplatedBackgroundViewModel(TemplatedBackground model) : base(model, true, null)
        {
            // Hooked in the constructor so every color chosen in the picker flows into Background
            // and, if different, is saved.
            BackgroundPicker.SelectedColorChanged += BackgroundSelecter_SelectedColorChanged;
            EnableEditModeCommand = new RelayCommand(EnableEditMode);
        }

        #endregion

        public override void SetModel(TemplatedBackground model)
        {
            Name = model.Name;
            // Going through the property means this also saves whenever the model's color differs
            // from the current field, e.g. on a first load while the field is still null.
            Background = model.Background;
            BackgroundPicker.SelectedColor = model.Background;
        }

        public override TemplatedBackground GetModel(TemplatedBackground model)
        {
            model.Background = Background;
            model.Name = Name;
            return model;
        }

        private void BackgroundSelecter_SelectedColorChanged(string color)
        {
            Background = color;
        }

        private void EnableEditMode()
        {
            IsInEditMode = true;
        }
    }
}
