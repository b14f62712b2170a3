/*
 * Holds a single entity of type T for a dialog and edits it through an editor service. The create,
 * edit and remove commands each end by assigning Entity. The Entity setter raises PropertyChanged
 * on every assignment, but raises SelectedEntityChanged only when the new value differs from the
 * old one by Equals. Which command is enabled depends only on whether Entity is null.
 */
using System;
using Common;
using ZenreVex.Model;
using System.Windows.Input;
using System.Windows.Markup;

namespace ZenreVex.Common.Controls.CustomControls
{
    using System;
    using System.Windows.Input;
    using global::Common;

    public class CustomEntityDialogViewModel : ObservableObject
    {
    }

    public class CustomEntityDialogViewModel<T> : CustomEntityDialogViewModel
    {
        private readonly IEditorService<T> editorService;

        private Action<T> entityChangedHandlers;

        private T entity;

        private string entityName;

        /// <summary>
        /// Entity is set through the property here, but nothing can have subscribed yet, so the
        /// selection event reaches no handler. EntityName is looked up by the simple type name of
        /// T, for example "Filter".
        /// </summary>
        public CustomEntityDialogViewModel(T entity, IEditorService<T> iEditorService)
        {
            this.editorService = iEditorService;
            this.Entity = entity;
            this.EntityName = PropertiesHelper<Properties.Common>.GetValue(typeof(T).Name);
        }

        public event Action<T> SelectedEntityChanged
        {
            add => this.entityChangedHandlers += value;
            remove => this.entityChangedHandlers -= value;
        }

        public T Entity
        {
            get => this.entity;
            set
            {
                // Compared before the store so that assigning an equal value still refreshes
                // bindings without notifying SelectedEntityChanged subscribers.
                bool raise = !Equals(this.entity, value);
                this.entity = value;
                RaisePropertyChanged(nameof(this.Entity));

                if (raise)
                {
                    this.NotifyEntitySelected(value);
                }
            }
        }

        public string EntityName
        {
            get
            {
                return this.entityName;
            }

            set
            {
                this.entityName = value;
            }
        }

        private void NotifyEntitySelected(T value)
        {
            this.entityChangedHandlers?.Invoke(value);
        }

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand.
        /// </summary>
        public ICommand SetEntityCommand => new RelayCommand(this.CreateEntity, this.CanCreateEntity);

        public ICommand EditEntityCommand => new RelayCommand(this.EditEntity, this.CanEditEntity);

        public ICommand RemoveEntityCommand => new RelayCommand(this.RemoveEntity, this.CanRemoveEntity);

        private void CreateEntity()
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor on T. A null
            // result from the editor leaves Entity unchanged.
            var newEntity = this.editorService.ShowEditorDialog(Activator.CreateInstance<T>());
            if (newEntity != null)
            {
                this.Entity = newEntity;
            }
        }

        private void EditEntity()
        {
            var entity = this.Entity;
            if (entity == null)
            {
                return;
            }

            var newEntity = this.editorService.ShowEditorDialog(entity);

            if (newEntity != null)
            {
                this.Entity = newEntity;
                // Invoked directly because the setter stays silent when the editor returns an
                // entity equal to the current one, such as the same instance edited in place.
                this.entityChangedHandlers?.Invoke(newEntity);
            }
        }

        private bool CanCreateEntity()
        {
            return this.Entity == null;
        }

        private bool CanEditEntity()
        {
            return this.Entity != null;
        }

        private void RemoveEntity()
        {
            // default(T) is null for reference types, which enables the create command and
            // disables edit and remove.
            this.Entity = default(T);
        }

        private bool CanRemoveEntity()
        {
            return this.Entity != null;
        }
    }
}
