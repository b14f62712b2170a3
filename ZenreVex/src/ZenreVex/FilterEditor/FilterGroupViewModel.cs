using System.ComponentModel;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>  
    /// FilterGroupViewModel is a item view model of the SelectedFilterGroupsViewModel.
    /// </summary>
    public class FilterGroupViewModel : ViewModelBase<FilterGroup>, ISelectable
    {
        /// <summary>
        /// Abbreviation of the filter group.
        /// </summary>
        private string abbreviation;

        /// <summary>
        /// ViewModel of the button to select Filter cb data.
        /// </summary>
        private SelectableMultiEntityViewModel<Filter> filter;

        /// <summary>
        /// Color picker button and gradient line interface view.
        /// </summary>
        private ColorPickerViewModel colorPicker;

        /// <summary>
        /// Defines if the group is weak.
        /// </summary>
        private bool isWeak;

        private bool isSelected;

        /// <summary>
        /// Is groups being set by code now.
        /// </summary>
        private bool isSetting = false;
        
        /// <summary>
        /// Initializes a new instance of the FilterGroupViewModel class.
        /// </summary>
        public FilterGroupViewModel()
            : base(null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the FilterGroupViewModel class.
        /// </summary>
        /// <param name="model">Model of type FilterGroup.</param>
        public FilterGroupViewModel(FilterGroup model)
            : base(model, true)
        {
            // Every property change except IsSelected saves the group, so selection in the list
            // never writes to storage.
            PropertyChanged += OnPropertyChanged;
            // A colour change is saved immediately, the same way as other edits.
            ColorPicker.SelectedColorChanged += Save;
            Filter.PropertyChanged += OnFilterEntityPropertyChanged;
        }

        /// <summary>
        /// Sets the specified model.
        /// </summary>
        public override void SetModel(FilterGroup model)
        {
            // The flag blocks the saves that the property setters would otherwise trigger while
            // the model is being loaded into this view model.
            isSetting = true;

            Abbreviation = model.Abbreviation;
            // Filter and ColorPicker are replaced with new instances here; on a reload the Save
            // handlers are moved from the previous instances to the replacements.
            var oldFilter = Filter;
            var oldColorPicker = ColorPicker;
            Filter = new SelectableMultiEntityViewModel<Filter>(model.FilterId.FindEntity<Filter>(), true);
            ColorPicker = new ColorPickerViewModel(model.Color);
            if (oldFilter != null)
            {
                oldFilter.PropertyChanged -= OnFilterEntityPropertyChanged;
                Filter.PropertyChanged += OnFilterEntityPropertyChanged;
            }

            if (oldColorPicker != null)
            {
                oldColorPicker.SelectedColorChanged -= Save;
                ColorPicker.SelectedColorChanged += Save;
            }
            IsWeak = model.IsWeak;

            isSetting = false;
        }

        /// <summary>
        /// Gets the specified instance of the model.
        /// </summary>
        public override FilterGroup GetModel(FilterGroup model)
        {
            model.Abbreviation = Abbreviation;

            var filterModel = Filter.GetModel();
            // When no filter is chosen, the previous FilterId and Name stay on the model
            // unchanged.
            if (filterModel != null)
            {
                model.FilterId = filterModel.Id;
                model.Name = filterModel.Name;
            }

            model.Color = ColorPicker.SelectedColor;
            model.IsWeak = IsWeak;

            return model;
        }

        /// <summary>
        /// Gets or sets the current Abbreviation.
        /// </summary>
        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }

            set
            {
                abbreviation = value;
                RaisePropertyChanged(nameof(Abbreviation));
            }
        }

        /// <summary>
        /// Gets or sets the current Filter.
        /// </summary>
        public SelectableMultiEntityViewModel<Filter> Filter
        {
            get
            {
                return filter;
            }

            set
            {
                filter = value;
                RaisePropertyChanged(nameof(Filter));
            }
        }

        /// <summary>
        /// Gets or sets the current ColorPicker.
        /// </summary>
        public ColorPickerViewModel ColorPicker
        {
            get
            {
                return colorPicker;
            }

            set
            {
                colorPicker = value;
                RaisePropertyChanged(nameof(ColorPicker));
            }
        }

        /// <summary>
        /// Gets or sets the current IsWeak.
        /// </summary>
        public bool IsWeak
        {
            get
            {
                return isWeak;
            }

            set
            {
                // The equality check keeps a repeated value from raising PropertyChanged and
                // therefore from saving again.
                if (isWeak != value)
                {
                    isWeak = value;
                    RaisePropertyChanged(nameof(IsWeak));
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public void Save()
        {
            // Saves are skipped while SetModel is running, which also stops a save from
            // re-entering a reload triggered by the saved-entity event.
            if (!isSetting)
            {
                GetModel().SaveEntity();
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsSelected))
            {
                Save();
            }
        }

        private void Save(string el)
        {
            Save();
        }

        private void OnFilterEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Save();
        }
    }
}
