using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>
    /// View model over a model of type T. SetModel copies the model's values into the view model,
    /// GetModel(model) writes the edited values back into a model and returns it.
    /// </summary>
    public class ViewModelBase<T> : ViewModelBase
    {
        public ViewModelBase()
        {
        }

        /// <summary>
        /// A view model without a model yet, placed under its parent.
        /// </summary>
        public ViewModelBase(object parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Keeps the model and, when setModel is true, fills the view model from it at once.
        /// </summary>
        public ViewModelBase(T model, bool setModel = true, object parent = null)
        {
            Parent = parent;
            Model = model;
            if (setModel)
                SetModel(model);
        }

        public T Model { get; set; }

        protected IEventAggregator EventAggregator => Workflow.EventAggregator;

        public virtual void SetModel(T model)
        {
            Model = model;
        }

        public virtual T GetModel(T model)
        {
            return model;
        }

        /// <summary>Writes the view model's values into Model and returns it.</summary>
        public T GetModel()
        {
            return GetModel(Model);
        }

        public override object GetModelBase()
        {
            return GetModel();
        }
    }
}
