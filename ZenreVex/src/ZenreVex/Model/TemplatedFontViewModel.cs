/*
 * View model that mirrors a TemplatedFont's name and font options and saves the model on every
 * change. Both its own PropertyChanged event and that of the nested FontOptionsViewModel call
 * GetModel().SaveEntity(), so changing Name, FontOptions, IsInEditMode or any font option writes
 * the entity. Two relay commands switch IsInEditMode on and off.
 */
using System.ComponentModel;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    public class TemplatedFontViewModel : ViewModelBase<TemplatedFont>, IHasEditableMode
    {
        private string name;
        private FontOptionsViewModel fontOptions;
        private bool isInEditMode;
        private ICommand enableEditModeCommand;
        private ICommand disableEditModeCommand;

        /// <summary>
        /// The save handler is attached only after base construction and InitCommands, so no change
        /// raised before this line triggers a save.
        /// </summary>
        public TemplatedFontViewModel(TemplatedFont model)
            : base(model, true, null)
        {
            InitCommands();
            PropertyChanged += TemplatedFontViewModel_PropertyChanged;
        }

        public override void SetModel(TemplatedFont model)
        {
            Name = model.Name;
            FontOptions = new FontOptionsViewModel(model.FontOptions);
        }

        public override TemplatedFont GetModel(TemplatedFont model)
        {
            model.Name = Name;
            // FontOptions must already be set, as SetModel does, or this line dereferences null.
            model.FontOptions = FontOptions.GetModel();

            return model;
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public FontOptionsViewModel FontOptions
        {
            get => fontOptions;
            set
            {
                fontOptions = value;
                // A null value throws here, after the field has already been assigned but before
                // the change is raised.
                value.PropertyChanged += FontOptions_PropertyChanged;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        public bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                isInEditMode = value;
                RaisePropertyChanged(nameof(IsInEditMode));
            }
        }

        void InitCommands()
        {
            EnableEditModeCommand = new RelayCommand(EnableEditMode);
            DisableEditModeCommand = new RelayCommand(DisableEditMode);
        }

        public ICommand EnableEditModeCommand
        {
            get => enableEditModeCommand;
            set => enableEditModeCommand = value;
        }
        public ICommand DisableEditModeCommand
        {
            get => disableEditModeCommand;
            set => disableEditModeCommand = value;
        }

        /// <summary>
        /// Runs for every property of this view model, including IsInEditMode, so even switching
        /// edit mode saves the entity.
        /// </summary>
        void TemplatedFontViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GetModel().SaveEntity();
        }

        void FontOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GetModel().SaveEntity();
        }

        void EnableEditMode()
        {
            IsInEditMode = true;
        }

        void DisableEditMode()
        {
            IsInEditMode = false;
        }
    }
}
