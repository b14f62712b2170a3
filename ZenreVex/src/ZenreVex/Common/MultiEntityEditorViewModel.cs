using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// The editor window of one kind of entity (filters, badges, expression stats): the tree of the
    /// entities, and the editor of the one selected in it. Ok saves the edited entity and, in a
    /// dialog, gives it as the result.
    /// </summary>
    public class MultiEntityEditorViewModel<T, TViewModel> : ObservableObject, IDialogViewModel<T>
        where T : MultiEntity where TViewModel : ViewModelBase<T>
    {
        private TViewModel editor;

        public MultiEntityEditorViewModel(T entity, Func<T, TViewModel> viewModelConstructor)
        {
            EntitiesPool = new ViewModelsPool<T, TViewModel>(viewModelConstructor);
            EntitiesTree = TreeHelper.CloneMultiEntityTree<T>();
            EntitiesTree.SelectedEntityChanged += OnSelectedEntityChanged;

            OkCommand = new RelayCommand(OkExecute, () => Editor != null);
            CancelCommand = new RelayCommand(() => DialogCanceled());

            if (entity != null)
            {
                var item = EntitiesTree.AddEntity(entity);
                item.ParentFolder.IsExpanded = true;
                EntitiesTree.Select(item);
            }
        }

        public event Action DialogSuccess = () => { };
        public event Action DialogCanceled = () => { };

        public MultiEntityRootFolder<T> EntitiesTree { get; }

        /// <summary>
        /// The editors of the entities opened so far; reopening an entity shows its editor as it was.
        /// </summary>
        public ViewModelsPool<T, TViewModel> EntitiesPool { get; }

        /// <summary>
        /// The editor of the selected entity; null while none is selected.
        /// </summary>
        public TViewModel Editor
        {
            get => editor;
            private set { editor = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Title)); }
        }

        public string Title => Editor?.Model?.Name ?? typeof(T).Name;

        public T DialogResult { get; private set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void OnSelectedEntityChanged(T entity)
        {
            if (entity != null && !ReferenceEquals(entity, Editor?.Model))
                Editor = EntitiesPool.SelectModel(entity);
        }

        private void OkExecute()
        {
            DialogResult = Editor.GetModel().SaveEntity();
            DialogSuccess();
        }
    }
}
