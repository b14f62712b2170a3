/*
 * Shows one saved Template<T> as a name plus a value view model, and saves every change at once. A
 * Changed event from the value, or a change of Name, saves the whole template through the entity
 * repository. The value view model comes from the delegate passed in or, by default, from a
 * TViewModel constructor that takes a T. Only EnableEditModeCommand changes IsInEditMode here, and
 * it only sets it to true.
 */
using Common;
using Placeholders;
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// responsible for view of single templat
    /// </summary>
    /// <typeparam name="T">type of value of entity</typeparam>
    /// <typeparam name="TViewModel">viewmodel of entity</typeparam>
    public class TemplateViewModel<T, TViewModel> : ViewModelBase<Model.Template<T>>, IHasChangedEvent<TViewModel> where TViewModel : ViewModelBase<T>, IHasChangedEvent<TViewModel>
    {
        private readonly Func<T, TViewModel> viewModelConstructor;
        public event Action<TViewModel> Changed;

        private string name;
        private bool isInEditMode;
        private TViewModel _value;

        /// <summary>
        /// The default delegate builds TViewModel by reflection, passing the value to its
        /// constructor; if no matching constructor exists, it fails at run time when the view model
        /// is built.
        /// </summary>
        public TemplateViewModel(Model.Template<T> model) : this(model, (value) => (TViewModel)Activator.CreateInstance(typeof(TViewModel), value))
        {
        }

        /// <summary>
        /// setModel is false so that SetModel runs only after viewModelConstructor is assigned.
        /// </summary>
        public TemplateViewModel(Model.Template<T> model, Func<T, TViewModel> viewModelConstructor): base(model, setModel: false, parent: null)
        {
            this.viewModelConstructor = viewModelConstructor;
            SetModel(model);

            // Subscribed after SetModel, so the Name assigned during construction does not cause a
            // save.
            PropertyChanged += TemplateViewModel_PropertyChanged;
        }

        public override void SetModel(Model.Template<T> model)
        {
            Value = viewModelConstructor(model.Value);
            // Only this Value is hooked; a view model assigned later through the Value setter is
            // not subscribed.
            Value.Changed += Value_Changed;
            Name = model.Name;
        }

        private void Value_Changed(TViewModel obj)
        {
            // Saves the whole template, name included, on every change to the value.
            Workflow.Get<EntityRepository<Model.Template<T>>>().Save(GetModel());
        }

        public override Model.Template<T> GetModel(Model.Template<T> model)
        {
            model.Value = Value.GetModel();
            model.Name = Name;

            return model;
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged();
            }
        }

        public bool IsInEditMode
        {
            get { return isInEditMode; }
            set
            {
                isInEditMode = value;
                RaisePropertyChanged();
            }
        }

        public TViewModel Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged();
            }
        }

        public ICommand EnableEditModeCommand
        {
            get
            {
                return new RelayCommand(EnableEditMode);
            }
        }

        private void TemplateViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Name changes are saved here; changes to Value or IsInEditMode do not cause a
            // save through this handler.
            if (e.PropertyName == nameof(Name))
            {
                Workflow.Get<EntityRepository<Model.Template<T>>>().Save(GetModel());
            }
        }

        private void EnableEditMode()
        {
            IsInEditMode = true;
        }
    }
}
