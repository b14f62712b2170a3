using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// The view models of the entities opened in an editor, one per entity, built when an entity is
    /// first selected and kept for when it is selected again. The selected one is announced with
    /// <see cref="SelectedItemChangedInItemsPool{T}"/> (e.g. for the recently viewed filters).
    /// </summary>
    public class ViewModelsPool<TModel, TViewModel> : ObservableObject where TViewModel : ViewModelBase<TModel>
    {
        private readonly Func<TModel, TViewModel> viewModelConstructor;
        private TViewModel selectedItem;

        public ViewModelsPool(Func<TModel, TViewModel> viewModelConstructor)
        {
            this.viewModelConstructor = viewModelConstructor;
        }

        public ObservableCollection<TViewModel> Items { get; } = new ObservableCollection<TViewModel>();

        public TViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                if (ReferenceEquals(selectedItem, value))
                    return;

                selectedItem = value;
                RaisePropertyChanged();
                if (value != null)
                    Workflow.EventAggregator.GetEvent<SelectedItemChangedInItemsPool<TViewModel>>().Publish(value);
            }
        }

        /// <summary>
        /// Selects the view model of the entity, building it the first time.
        /// </summary>
        public TViewModel SelectModel(TModel model)
        {
            var viewModel = Items.FirstOrDefault(x => ReferenceEquals(x.Model, model));
            if (viewModel == null)
            {
                viewModel = viewModelConstructor(model);
                Items.Add(viewModel);
            }

            SelectedItem = viewModel;
            return viewModel;
        }
    }
}
