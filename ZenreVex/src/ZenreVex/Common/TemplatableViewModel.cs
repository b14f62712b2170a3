/*
 * Edits a Templatable<TModel>, which either points to a shared Template by id or holds its own
 * custom value, and shows whichever one is active as a single Value view model. A nonzero
 * TemplateId loads a clone of the template and subscribes to template save and delete events, so
 * the view follows later edits; otherwise the custom value, or a new TModel, is wrapped. GetModel
 * writes back either the id or the custom value, never both. SetValuesUndoable switches between
 * the two and pushes an undo step that restores the previous state.
 */
using System;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// represents <see cref="Templatable{TModel}"/> in view
    /// </summary>
    public class TemplatableViewModel<TModel, TViewModel> : ViewModelBase<Templatable<TModel>>
        where TModel : class
        where TViewModel : ViewModelBase<TModel>
    {
        /// <summary>
        /// Wraps custom values directly, and template values through CreateViewModel.
        /// </summary>
        private readonly Func<TModel, TViewModel> viewModelConstructor;

        /// <summary>
        /// Raised with the new view model after Value is replaced by a different instance.
        /// </summary>
        public event Action<TViewModel> ValueChanged;

        /// <summary>
        /// 0 means the custom value is active; any other number is the id of the template being
        /// shown.
        /// </summary>
        private int templateId;
        /// <summary>
        /// Makes sure the template events are subscribed at most once per instance.
        /// </summary>
        private bool _subscribed;

        private TViewModel _value;

        public UndoRedoManager UndoRedoManager { get; set; }

        /// <summary>
        /// setModel is false so that SetModel runs only after viewModelConstructor is assigned,
        /// since SetModel needs it.
        /// </summary>
        public TemplatableViewModel(Templatable<TModel> model, Func<TModel, TViewModel> viewModelConstructor, UndoRedoManager undoRedoManager, object parent = null) : base(model, setModel: false, parent: parent)
        {
            this.UndoRedoManager = undoRedoManager;
            this.viewModelConstructor = viewModelConstructor;

            SetModel(model);
        }
        
        public override void SetModel(Templatable<TModel> model)
        {
            if(model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if(model.TemplateId != 0)
            {
                // Throws when no template with this id exists.
                var template = model.TemplateId.GetEntityOrThrow<Template<TModel>>().CloneByProto(); // clone is necessary since the template can be shared between many templatables
                SetTemplate(template);
            }
            else
            {
                // A missing custom value becomes a new TModel from its parameterless constructor,
                // so this path always gives Value a view model.
                var customValue = model.CustomValue ?? Activator.CreateInstance<TModel>();
                SetCustomValue(customValue);
            }
        }

        // IMPORTANT: we mustn't clone Value.CustomValue because it a part of this viewmodel while templates are stored outside of it
        public override Templatable<TModel> GetModel(Templatable<TModel> model)
        {
            model.TemplateId = templateId;
            // When templateId is 0 and Value is set, the custom value comes from Value; a
            // template-backed model stores null because the template is kept apart from it.
            model.CustomValue = templateId != 0 || Value == null ? null : Value.GetModel();

            return model;
        }

        public Templatable<TModel> GetModelOrNull()
        {
            var model = GetModel();

            // Returns null when the built model reports itself as default, so callers can drop a
            // templatable that was never set.
            if(model.IsDefault())
            {
                return null;
            }

            return model;
        }
        public TViewModel Value
        {
            get { return _value; }
            set
            {
                // Compares references: assigning the same instance does nothing and raises no
                // events.
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged();

                    ValueChanged?.Invoke(value);
                }
            }
        }

        public void SetTemplate(Template<TModel> template)
        {
            // A null template only resets templateId to 0 and leaves the current Value in place.
            if (template != null)
            {
                templateId = template.Id;

                Value = CreateViewModel(template.Value);

                // A template with id 0 gets no subscription. Once subscribed, the handlers stay
                // attached for later templates too; they check the current templateId on every
                // event.
                if (template.Id != 0 && !_subscribed)
                {
                    _subscribed = true;
                    Workflow.EventAggregator.GetEvent<MultiEntitySaved<Template<TModel>>>().Subscribe(TemplateChanged);
                    Workflow.EventAggregator.GetEvent<MultiEntityDeleted<Template<TModel>>>().Subscribe(TemplateDeleted);
                }
            }
            else
            {
                templateId = 0;
            }     
        }

        public void SetCustomValue(TModel value)
        {
            templateId = 0;
            // Calls the delegate directly, so an override of CreateViewModel does not apply to
            // custom values.
            Value = viewModelConstructor(value);
        }

        //this method is needed in cases when we change template/customvalue itself not using its viewmodel
        //and this change needs to be undoable
        public void SetValuesUndoable(TModel customValue, Template<TModel> template)
        {
            if (UndoRedoManager == null)
            {
                throw new InvalidOperationException("UndoRedoManager is null");
            }

            int originalTemplateId = templateId;
            TModel originalCustomValue = null;

            //getmodel can throw exceptions in some cases e.g. viewmodel can have empty currencytype which cannot be parsed by type converter so it do not generally make sense for original value to come from model
            if (Value != null)
            {
                // The clone is taken before anything changes, so later edits to Value cannot
                // change what undo restores.
                originalCustomValue = Value.GetModel().CloneByProto();
            }
               

            // The undo action calls SetValuesUndoable again, so undoing also pushes a new step. A
            // previous template is found again by its id. A previous custom value is passed as the
            // clone, and the template argument then goes unused because customValue is not null.
            UndoRedoManager.Push(new UndoRedoOperation<TemplatableViewModel<TModel, TViewModel>>((model) =>
            {
                if (originalTemplateId != 0)
                {
                    model.SetValuesUndoable(null, originalTemplateId.FindEntity<Template<TModel>>());
                }
                else
                {
                    model.SetValuesUndoable(originalCustomValue, originalTemplateId.FindEntity<Template<TModel>>());
                }
            }), this);

            // A non-null custom value wins; the template is used only when customValue is null,
            // and it is cloned so the shared template is not edited through this view.
            if (customValue != null)
            {
                SetCustomValue(customValue.CloneByProto());
            }
            else
            {
                SetTemplate(template.CloneByProto());
            }

        }

        /// <summary>
        /// Overridable hook, used only for template values.
        /// </summary>
        protected virtual TViewModel CreateViewModel(TModel model)
        {
            return viewModelConstructor(model);
        }

        #region events

        private void TemplateChanged(Template<TModel> template)
        {
            if (templateId == template.Id)
            {
                // Rebuilds Value from a clone of the saved template, so edits saved elsewhere show
                // up here.
                Value = CreateViewModel(template.Value.CloneByProto());
            }
        }

        private void TemplateDeleted(Template<TModel> template)
        {
            if (templateId == template.Id)
            {
                // When the template being shown is deleted, its current contents are kept as a
                // custom value, so Value still holds them.
                SetCustomValue(Value.GetModel().CloneByProto());
            }
        }

        #endregion

    }
}
