/*
 * View model for a templated border. SetModel wraps the model's border options in a
 * BorderOptionsViewModel, and any property change on that wrapper saves the whole entity through
 * SaveBorder. GetModel writes the name and the options' model back, and EnableEditModeCommand only
 * switches IsInEditMode on.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using System.ComponentModel;
using System.Windows.Input;

namespace ZenreVex.Model
{
    public class TemplatedBorderViewModel : ViewModelBase<TemplatedBorder>, IHasEditableMode
    {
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

        private BorderOptionsViewModel _borderOptions;

        public BorderOptionsViewModel BorderOptions
        {
            get { return _borderOptions; }
            set
            {
                _borderOptions = value;
                // The handler is attached to each options object assigned here, so every property
                // change on it triggers a save; SetModel assigns a new one on each call.
                BorderOptions.PropertyChanged += SaveBorder;
                RaisePropertyChanged(nameof(BorderOptions));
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

        private ICommand _enableEditModeCommand;

        public ICommand EnableEditModeCommand
        {
            get { return _enableEditModeCommand; }
            set { _enableEditModeCommand = value; }
        }

        public TemplatedBorderViewModel(TemplatedBorder model) : base(model, true, null)
        {
            EnableEditModeCommand = new RelayCommand(EnableEditMode);
        }

        public override void SetModel(TemplatedBorder model)
        {
            Name = model.Name;
            BorderOptions = new BorderOptionsViewModel(model.BorderOptions);
        }

        public override TemplatedBorder GetModel(TemplatedBorder model)
        {
            model.Name = Name;
            // The options are rebuilt from the wrapper, so edits made through BorderOptions reach
            // the model that is saved.
            model.BorderOptions = BorderOptions.GetModel();
            return model;
        }

        private void EnableEditMode()
        {
            IsInEditMode = true;
        }

        private void SaveBorder(object sender, PropertyChangedEventArgs e)
        {
            GetModel().SaveEntity();
        }
    }
}
