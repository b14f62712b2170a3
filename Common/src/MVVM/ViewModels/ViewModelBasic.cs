using System.Collections.Immutable;
using Common.Services;

namespace Common.MVVM.ViewModels
{
    /// **************************************************************************************************
    /// <summary> This is a base view model class which could be used to make your view models.
    /// </summary>
    public abstract class ViewModelBasic<T> : ObservableObject, IViewModel<T>
    {
        #region [-- Methods --]
        #region [-- Public --]

        /// **********************************************************************************************
        /// <summary> This method is abstract and should be used to commit all changes made in a view model.
        /// </summary>
        public abstract void ApplyChanges();

        /// **********************************************************************************************
        /// <summary> This method is abstract and should be used to change the model of the view model.
        /// </summary>
        public abstract void SetModel(T model);

        #endregion [-- Public --]
        #endregion [-- Methods --]


        #region [-- Properties --]
        #region [-- Public --]

        /// <summary>
        /// The untyped Model for IViewModel consumers, returning the same value, boxed when T is a
        /// value type. The public setter assigns directly, so any logic in a derived SetModel does
        /// not run.
        /// </summary>
        object IViewModel.Model => Model;

        /// **********************************************************************************************
        /// <summary> Gets the model of the view model.
        /// </summary>
        public T Model { get; set; }

        #endregion [-- Public --]
        #endregion [-- Properties --]
    }
}
