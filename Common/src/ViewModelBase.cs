namespace Common
{
    /// <summary>
    /// Non-generic base of the editor view models, so a view model can be held without knowing its
    /// model type. Parent links the view models into a tree (see ViewModelTreeHelper).
    /// </summary>
    public abstract class ViewModelBase : ObservableObject, IHasParent
    {
        public object Parent { get; set; }

        /// <summary>The model with the view model's current values written into it.</summary>
        public abstract object GetModelBase();
    }
}
