/*
 * Holds one chosen entity of type T as a MultiEntityViewModel and lets the user replace it through
 * the search dialog. ChangeCommand opens the dialog; a non-null pick replaces Entity and raises
 * SelectionEntityChanged with the new model, while a null result leaves everything unchanged.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class SelectableMultiEntityViewModel<T> : ViewModelBase<T> where T : MultiEntity, new()
    {
        public event Action<T> SelectionEntityChanged;

        public SelectableMultiEntityViewModel(T model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // An empty handler is attached first, so the event can be raised without a null check.
            SelectionEntityChanged = (e) => { };
            ChangeCommand = new RelayCommand(OnChangeCommand);
        }

        public override void SetModel(T model)
        {
            // A null model leaves the current Entity unchanged.
            if (model != null)
            {
                Entity = new MultiEntityViewModel<T>(model);
            }
        }

        public override T GetModel(T model)
        {
            return Entity?.GetModel();
        }

        private MultiEntityViewModel<T> _Entity;
        public MultiEntityViewModel<T> Entity
        {
            get { return _Entity; }
            set
            {
                _Entity = value;
                RaisePropertyChanged("Entity");
            }
        }

        public ICommand ChangeCommand { get;  set; }

        private void OnChangeCommand()
        {
            T result = SearchMultiEntityDialogService.ShowSearchDialog<T>();
            if (result != null)
            {
                Entity = new MultiEntityViewModel<T>(result);
                SelectionEntityChanged(result);
            }
        }

        public int GetId()
        {
            var model = (MultiEntity)GetModel();

            // Returns 0 when there is no model.
            return model == null ? 0 : model.Id;
        }
    }
}
