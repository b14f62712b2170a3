/*
 * Backs a dialog where the user picks either one custom entity or a saved template of T and hands
 * the choice to an observer. The constructor takes the template factory and repository from
 * Workflow and fills Templates from the repository's entities at that moment. SelectedObject holds
 * either the custom entity's view model or a TemplateViewModel. Applying, clicking a template, or
 * editing the custom entity each pass a CloneByProto of the chosen model to DialogObserver.
 * SetSelectedObject or SetSelectedCustomEntity must set CustomEntity before saving to templates or
 * editing can reach the observer.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The constraint gives TViewModel the model access used in the casts and the Changed event
    /// that CustomEntity subscribes to.
    /// </summary>
    public class TemplatableEntityDialogViewModel<T, TViewModel> : ObservableObject, IMouseClickOnItemObserver
        where TViewModel : ViewModelBase<T>, IHasChangedEvent<TViewModel>

    {
        public readonly ITemplatedEntityDialogObserver<T> DialogObserver;
        /// <summary>
        /// Builds the custom entity view model and is also handed to every TemplateViewModel so
        /// templates can build their own.
        /// </summary>
        readonly Func<T, TViewModel> getViewModelFromEntity;
        /// <summary>
        /// True only while OnDeleteTemplateExecute runs.
        /// </summary>
        protected bool IsDeleting;
        private TViewModel customEntity;

        public TemplatableEntityDialogViewModel(ITemplatedEntityDialogObserver<T> dialogObserver, Func<T, TViewModel> getViewModelFromEntity)
        {
            DialogObserver = dialogObserver;
            this.getViewModelFromEntity = getViewModelFromEntity;
            Factory = Workflow.Get<Factory<Template<T>>>();
            Repository = Workflow.Get<EntityRepository<Template<T>>>();
            // The list starts from a snapshot taken with ToList, so later changes reach it only
            // through InsertItem and RemoveItem in this class.
            Templates = new ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>>(Repository.Entities.ToList(), null,
                template => new TemplateViewModel<T, TViewModel>(template, getViewModelFromEntity));
            Templates.SelectedItemChanged += OnTemplateSelected;
            InitCommands();
        }

        /// <summary>
        /// Every change to the custom entity is applied at once and moves the selection back to the
        /// custom entity, replacing any selected template.
        /// </summary>
        private void OnCustomEntityChanged(TViewModel entityVm)
        {
            DialogObserver.OnApplyCustomEntityExecute(((ViewModelBase<T>) entityVm).GetModel().CloneByProto());
            SelectedObject = CustomEntity;
        }

        public TViewModel CustomEntity
        {
            get => customEntity;
            set
            {
                // Subscribes only when a different instance arrives, so assigning the same view
                // model again does not add a second handler.
                bool changed = customEntity != value;
                customEntity = value;

                if (changed)
                {
                    customEntity.Changed += OnCustomEntityChanged;
                    RaisePropertyChanged(nameof(CustomEntity));
                }
            }
        }

        private ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>> templates;

        public ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>> Templates
        {
            get => templates;
            set
            {
                templates = value;
                RaisePropertyChanged(nameof(Templates));
            }
        }

        private object selectedObject;

        /// <summary>
        /// Apply acts only when this holds TViewModel or TemplateViewModel; any other value,
        /// including null, does nothing.
        /// </summary>
        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                selectedObject = value;
                RaisePropertyChanged(nameof(SelectedObject));
            }
        }

        private bool isExpanded;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        public ICommand SaveToTemplatesCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public RelayCommand<TemplateViewModel<T, TViewModel>> DeleteTemplateCommand { get; set; }
        public ICommand ApplySelectionCommand { get; set; }
        protected readonly Factory<Template<T>> Factory;
        public EntityRepository<Template<T>> Repository;

        private void InitCommands()
        {
            CloseCommand = new RelayCommand(OnCloseExecute);
            ApplySelectionCommand = new RelayCommand(OnApplySelectionExecute);
            DeleteTemplateCommand = new RelayCommand<TemplateViewModel<T, TViewModel>>(OnDeleteTemplateExecute);
            SaveToTemplatesCommand = new RelayCommand(OnSaveToTemplatesExecute);
        }

        private void OnApplySelectionExecute()
        {
            // Cases are checked in order; a value matching neither case is ignored.
            switch (SelectedObject)
            {
                case TViewModel entityVm:
                    DialogObserver.OnApplyCustomEntityExecute(((ViewModelBase<T>) entityVm).GetModel().CloneByProto());
                    break;
                case TemplateViewModel<T, TViewModel> templateVm:
                    DialogObserver.OnApplyTemplateExecute(templateVm.GetModel().CloneByProto());
                    break;
            }
        }

        protected void OnSaveToTemplatesExecute()
        {
            // The new template wraps a clone of the custom entity's model and is created through
            // the factory under the name "new name".
            var model = new Template<T>(CustomEntity.GetModel().CloneByProto());
            Factory.CreateObject(model, "new name");

            var templateVm = new TemplateViewModel<T, TViewModel>(model, getViewModelFromEntity)
                {IsInEditMode = true}; //by default any new vm should be in edit mode
            // Inserted at index 0 so the new template shows first, already in edit mode for
            // renaming.
            Templates.InsertItem(templateVm, 0);
        }


        /// <summary>
        /// Deletes from the repository first, then from the list. Without try/finally, an exception
        /// from Delete leaves IsDeleting true and the item still listed.
        /// </summary>
        private void OnDeleteTemplateExecute(TemplateViewModel<T, TViewModel> templateVm)
        {
            IsDeleting = true;
            Template<T> model = templateVm.GetModel();
            Repository.Delete(model);
            Templates.RemoveItem(templateVm);
            IsDeleting = false;
        }

        /// <summary>
        /// Returns this so calls can be chained. Null changes nothing, a T becomes the custom
        /// entity, and a Template&lt;T&gt; becomes the custom entity while its list entry is
        /// selected.
        /// </summary>
        public TemplatableEntityDialogViewModel<T, TViewModel> SetSelectedObject(object obj)
        {
            if (obj == null)
                return this;

            if (obj is T entity)
            {
                CustomEntity = getViewModelFromEntity(entity);
                SelectedObject = CustomEntity;
                return this;
            }

            if (obj is Template<T> template)
            {
                CustomEntity = getViewModelFromEntity(template.Value);

                // Matching is by Model.Id. If no loaded template has that Id, SelectedItem becomes
                // null.
                Templates.SelectedItem = Templates.Items
                    .FirstOrDefault(IsMatchingTemplate);

                return this;
            }

            // Any other type is rejected with a message naming both accepted types and the actual
            // one.
            throw new ArgumentException($"Given object should be of type {typeof(T)} or {typeof(Template<T>)} but was of type {obj.GetType()}");

            // This local function reads the captured obj and can be called above even though it is
            // declared after the throw.
            bool IsMatchingTemplate(TemplateViewModel<T, TViewModel> x) => x.Model.Id == obj.Cast<Template<T>>().Id;
        }

        /// <summary>
        /// Same effect as passing a T to SetSelectedObject, but it does not return this.
        /// </summary>
        public void SetSelectedCustomEntity(T entity)
        {
            CustomEntity = getViewModelFromEntity(entity);
            SelectedObject = CustomEntity;
        }

        /// <summary>
        /// A click applies that template right away without changing SelectedObject. The item is
        /// cast to TemplateViewModel.
        /// </summary>
        public void OnMouseClickOnItem(object item)
        {
            DialogObserver.OnApplyTemplateExecute(item.Cast<TemplateViewModel<T, TViewModel>>().GetModel().CloneByProto());
        }

        /// <summary>
        /// Choosing a template in the list replaces the custom entity as the current selection.
        /// </summary>
        private void OnTemplateSelected(TemplateViewModel<T, TViewModel> templateVm)
        {
            SelectedObject = templateVm;
        }

        /// <summary>
        /// Closing only collapses the dialog and applies nothing.
        /// </summary>
        private void OnCloseExecute()
        {
            IsExpanded = false;
        }
    }
}
