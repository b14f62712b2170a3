namespace Common.MVVM.ViewModels
{
    /// <summary>
    /// A base view model that fires Property Changed events as needed
    /// </summary>
    public class ViewModelBaseNew : ObservableObject
    {
        /// <summary>
        /// Adds nothing beyond ObservableObject's construction.
        /// </summary>
        public ViewModelBaseNew()
        {
        }
    }
}
