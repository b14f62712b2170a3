using ZenreVex.DataView;
using ZenreVex.Managers;
using System.Linq.Expressions;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// ViewModel for Config Maintainances. 
    /// </summary>
    /// <remarks>
    /// IT IS NOT ViewModelBase, it is MVVM view model that do not match MVC view model.
    /// </remarks>
    public class ConfigMaintainanceViewModel : ObservableObject
    {
        /// <summary>
        /// ViewModel that contain key to edit Filters
        /// </summary>
        public FiltersMaintainaceViewModel FiltersMaintainance { get => filtersMaintainance; set { filtersMaintainance = value; RaisePropertyChanged(nameof(FiltersMaintainance)); } }
        /// <summary>
        /// Created when the object is constructed, so FiltersMaintainance is never null unless it
        /// is later set to null.
        /// </summary>
        private FiltersMaintainaceViewModel filtersMaintainance = new FiltersMaintainaceViewModel();
    }
}
