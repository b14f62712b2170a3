/*
 * Wraps a List<TModel> as an ObservableCollection of view models and gives views a bindable list
 * with select, add, insert, remove, copy, paste, undo and redo. SetModel turns every model into a
 * view model through CreateViewModelInstance and rebuilds the command objects. GetModel converts
 * back by asking each view model for its model. Each successful insert or removal pushes its
 * inverse onto the UndoRedoManager, so undoing an insert removes the item and undoing a removal
 * puts it back at its old index. Copy and paste pass cloned models through Buffer as a
 * List<TModel>, cloning on both copy and paste.
 */
using Common;
using Common.ObjectCopier;
using ZenreVex.Common.UndoRedo.Zenmenia;
using System;
using System.Linq;

namespace ZenreVex.Common
{
    public class ListViewModel<TModel, TViewModel> : ViewModelBase<System.Collections.Generic.List<TModel>> where TModel : new() where TViewModel : ViewModelBase<TModel>
    {
        /// <summary>
        /// Optional factory that CreateViewModelInstance uses instead of reflection; when it is
        /// null, TViewModel is built through its constructor that takes a TModel.
        /// </summary>
        private readonly System.Func<TModel, TViewModel> createViewModelContructor;

        /// <summary>
        /// Read directly by SupportsUndoRedo, InsertItem, RemoveItem and the undo and redo
        /// commands; the constructor replaces a null argument with a new manager, so it is null
        /// only if the setter later assigns null.
        /// </summary>
        private UndoRedoManager undoRedoManager;

        public UndoRedoManager UndoRedoManager
        {
            get { return undoRedoManager; }
            set { undoRedoManager = value; }
        }

        /// <summary>
        /// Raised from the SelectedItem setter only when the new selection is a different reference
        /// from the old one.
        /// </summary>
        public event OnSelectedItemChanged SelectedItemChanged;

        public delegate void OnSelectedItemChanged(TViewModel item);

        public event Action<TViewModel> ItemAdded;

        /// <summary>
        /// Gates both the add command and the paste command; it is a plain field, so changing it
        /// raises no property change.
        /// </summary>
        public bool CanUserCreateItems = true;

        /// <summary>
        /// The events start with empty handlers so they can be raised without null checks; SetModel
        /// then builds Items and the commands.
        /// </summary>
        public ListViewModel(System.Collections.Generic.List<TModel> model, UndoRedoManager undoRedoManager = null, System.Func<TModel, TViewModel> createViewModelContructor = null) : base(model, false)
        {
            SelectedItemChanged = (item) => { };
            ItemAdded = (i) => { };
            this.createViewModelContructor = createViewModelContructor;
            this.UndoRedoManager = undoRedoManager ?? new UndoRedoManager();
            SetModel(model);
        }

        public override void SetModel(System.Collections.Generic.List<TModel> model)
        {
            // Assigning through the Items setter moves the CollectionChanged subscription to the
            // new collection and recomputes IsItemsEmpty.
            Items = model.ToObservableCollection(CreateViewModelInstance);

            // Commands are recreated on every SetModel call, and their setters raise no property
            // change.
            SetTransactionCommands();
        }

        public override System.Collections.Generic.List<TModel> GetModel(System.Collections.Generic.List<TModel> model)
        {
            // The parameter is ignored; the result is a new list built in Items order from each
            // view model's own GetModel.
            return Items.Select(item => item.GetModel()).ToList();
        }

        public bool SupportsUndoRedo
        {
            get { return undoRedoManager != null; }
        }

        private bool allowDragDropItems = true;

        public bool AllowDragDropItems
        {
            get { return allowDragDropItems; }
            set { allowDragDropItems = value; }
        }

        private System.Collections.ObjectModel.ObservableCollection<TViewModel> items;

        public System.Collections.ObjectModel.ObservableCollection<TViewModel> Items
        {
            get { return items; }

            set
            {
                // Detaching from the old collection stops it from updating IsItemsEmpty after it
                // has been replaced.
                if (items != null)
                {
                    items.CollectionChanged -= OnCollectionChange;
                }

                items = value;

                if (value != null)
                {
                    items.CollectionChanged += OnCollectionChange;
                }

                IsItemsEmpty = value == null || value.Count == 0;
                RaisePropertyChanged("Items");
            }
        }

        /// <summary>
        /// Starts as an empty list and can be replaced through the setter; copy and
        /// remove-selection read it and cast its entries to TViewModel.
        /// </summary>
        private System.Collections.IList selectedItems = new System.Collections.Generic.List<TViewModel>();

        public System.Collections.IList SelectedItems
        {
            get { return selectedItems; }
            set { selectedItems = value; RaisePropertyChanged("SelectedItems"); }
        }

        private TViewModel selectedItem;

        public TViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Compared before the field changes; PropertyChanged is raised every time, but
                // SelectedItemChanged only on a real change, so assigning the same item again just
                // re-applies IsSelected.
                bool raiseEvent = !ReferenceEquals(selectedItem, value);

                // The previous item's IsSelected flag is cleared before the new item's is set, so
                // the flag follows this property.
                if (selectedItem is ISelectable)
                {
                    selectedItem.Cast<ISelectable>().IsSelected = false;
                }

                selectedItem = value;

                if (value is ISelectable)
                {
                    value.Cast<ISelectable>().IsSelected = true;
                }

                if (raiseEvent)
                {
                    SelectedItemChanged(value);
                }

                RaisePropertyChanged("SelectedItem");
            }
        }

        private bool isItemsEmpty;

        public bool IsItemsEmpty
        {
            get { return isItemsEmpty; }
            set { isItemsEmpty = value; RaisePropertyChanged("IsItemsEmpty"); }
        }

        private bool canCopy = true;

        public bool AllowCopy
        {
            get { return canCopy; }
            set { canCopy = value; RaisePropertyChanged("AllowCopy"); }
        }

        #region Commands

        private RelayCommand<TViewModel> removeItemCommand;

        public RelayCommand<TViewModel> RemoveItemCommand
        {
            get { return removeItemCommand; }
            set { removeItemCommand = value; }
        }

        private System.Windows.Input.ICommand removeSelectionCommand;

        public System.Windows.Input.ICommand RemoveSelectionCommand
        {
            get { return removeSelectionCommand; }
            set { removeSelectionCommand = value; }
        }

        private System.Windows.Input.ICommand addNewItemCommand;

        public System.Windows.Input.ICommand AddNewItemCommand
        {
            get { return addNewItemCommand; }
            set { addNewItemCommand = value; }
        }

        private System.Windows.Input.ICommand copyCommand;

        public System.Windows.Input.ICommand CopyCommand
        {
            get { return copyCommand; }
            set { copyCommand = value; }
        }

        private RelayCommand<TViewModel> pasteCommand;

        public RelayCommand<TViewModel> PasteCommand
        {
            get { return pasteCommand; }
            set { pasteCommand = value; }
        }

        private System.Windows.Input.ICommand undoCommand;

        public System.Windows.Input.ICommand UndoCommand
        {
            get { return undoCommand; }
            set { undoCommand = value; }
        }

        private System.Windows.Input.ICommand redoCommand;

        public System.Windows.Input.ICommand RedoCommand
        {
            get { return redoCommand; }
            set { redoCommand = value; }
        }

        #endregion Commands

        #region Command methods

        private void SetTransactionCommands()
        {
            RemoveSelectionCommand = new RelayCommand(RemoveSelectionExecute, RemoveSelectionCanExecute);
            RemoveItemCommand = new RelayCommand<TViewModel>(ExecuteRemoveItem);
            AddNewItemCommand = new RelayCommand(OnAddNewItemExecute, AddNewItemCanExecute);
            CopyCommand = new RelayCommand(CopyExecute, CopyCanExecute);
            PasteCommand = new RelayCommand<TViewModel>(PasteExecute, PasteCanExecute);
            UndoCommand = new RelayCommand(UndoExecute, UndoCanExecute);
            RedoCommand = new RelayCommand(RedoExecute, RedoCanExecute);
        }

        public virtual bool AddNewItemCanExecute()
        {
            return CanUserCreateItems;
        }

        #region Paste

        public virtual void PasteExecute(TViewModel source)
        {
            // Models are cloned through the copier registered for TModel; without one the paste
            // throws before anything is inserted.
            var copier = ObjectCopierHelper.GetCopier(typeof(TModel));

            if (copier == null)
            {
                throw new System.InvalidOperationException(string.Format("Can't get copier for type \"{0}\"", typeof(TModel)));
            }

            // Select is deferred, so each buffered model is cloned only when the loop below
            // reaches it.
            var list = Buffer.GetData<System.Collections.Generic.List<TModel>>().Select(copier.Clone);

            // Pasted items go right after source, or at the end when source is null. With three
            // items and source at index 0, the clones land at 1, 2 and so on in buffer order; with
            // a null source startIndex is 2 and the first clone lands at 3. If source is not in
            // Items, IndexOf gives -1 and the clones go to the front.
            int startIndex = source != null ? this.Items.IndexOf(source) : this.Items.Count - 1;

            // The inserts, each pushing its own undo operation through InsertItem, run inside a
            // single UndoTransaction scope.
            using (new UndoTransaction(UndoRedoManager, "PasteExecute"))
            {
                foreach (var data in list)
                {
                    startIndex++;
                    InsertItem(CreateViewModelInstance(data), startIndex);
                }
            }
        }

        private void CopyExecute()
        {
            // The buffer is left unchanged when SelectedItems is empty.
            if (SelectedItems.Count > 0)
            {
                var copier = ObjectCopierHelper.GetCopier(typeof(TModel));

                if (copier == null)
                {
                    throw new System.InvalidOperationException(string.Format("Can't get copier for type \"{0}\"", typeof(TModel)));
                }

                // The buffer receives the copier's clones of the selected models, in SelectedItems
                // order.
                Buffer.SetData(SelectedItems.Cast<TViewModel>().Select(e => copier.Clone(e.GetModel())).ToList());
            }
        }

        #endregion Paste

        #region Remove

        private void RemoveSelectionExecute()
        {
            using (new UndoTransaction(undoRedoManager, "RemoveSelectionExecute"))
            {
                // ToList takes a snapshot first, because each RemoveItem call changes Items and
                // the selection while the removals run.
                SelectedItems.Cast<TViewModel>().ToList().ForEach(RemoveItem);
            }
        }

        #endregion Remove

        public virtual void OnAddNewItemExecute()
        {
            // CreateNewItemModel is virtual, so a subclass can supply a prepared model; AddItem
            // appends it, records undo and selects it.
            var newModel = CreateNewItemModel();
            AddItem(CreateViewModelInstance(newModel));
        }

        public virtual TModel CreateNewItemModel()
        {
            return new TModel();
        }

        private void ExecuteRemoveItem(TViewModel item)
        {
            RemoveItem(item);
        }

        #endregion Command methods

        public void AddItem(TViewModel item)
        {
            // Passing Count appends, since InsertItem adds at the end whenever index is not below
            // Count.
            InsertItem(item, Items.Count);
        }

        public virtual void InsertItem(TViewModel item, int index = 0)
        {
            if (SupportsUndoRedo)
            {
                // The undo step is the inverse, RemoveItem on the same item, and it is pushed
                // before the collection changes.
                undoRedoManager.Push(new UndoRedoOperation<TViewModel>(RemoveItem), item, "");
            }

            // Indices at or past the end append instead of throwing: with three items, index 3 or
            // 5 both place the item at index 3. The default index 0 puts it first.
            if (Items.Count > index)
            {
                Items.Insert(index, item);
            }
            else
            {
                Items.Add(item);
            }

            // The new item becomes the selection, raising SelectedItemChanged unless it was
            // already selected, and only then is ItemAdded raised.
            SelectedItem = item;

            ItemAdded(item);
        }

        public virtual void RemoveItem(TViewModel itemToRemove)
        {
            // An item not in Items gives -1, so the method does nothing and pushes no undo step.
            int index = Items.IndexOf(itemToRemove);

            if (index >= 0)
            {
                if (SupportsUndoRedo)
                {
                    // The lambda captures the old index, so undo reinserts the item where it was.
                    undoRedoManager.Push(new UndoRedoOperation<TViewModel>(i => InsertItem(i, index)), itemToRemove, "");
                }

                Items.Remove(itemToRemove);

                // The selection moves to the item that slid into the removed slot, or to the new
                // last item when the last one was removed. With A, B, C, removing B (index 1)
                // selects C; removing C (index 2) leaves Count 2, equal to index, and selects B.
                // An emptied list leaves the selection unchanged.
                if (Items.Count > index)
                {
                    SelectedItem = Items[index];
                }
                else if (Items.Count == index && Items.Count > 0)
                {
                    SelectedItem = Items[index - 1];
                }
            }
        }

        public virtual TViewModel CreateViewModelInstance(TModel model)
        {
            if (createViewModelContructor != null)
            {
                return createViewModelContructor(model);
            }

            // Activator.CreateInstance needs a public constructor that accepts the model and
            // throws MissingMethodException if TViewModel has none.
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), model);
        }

        private void OnCollectionChange(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // Keeps IsItemsEmpty in step with every change made to the current collection.
            IsItemsEmpty = Items.Count == 0;
        }

        #region CanExecute

        private bool RemoveSelectionCanExecute()
        {
            return SelectedItems != null && SelectedItems.Count > 0;
        }

        private bool CopyCanExecute()
        {
            return AllowCopy && (SelectedItem != null || SelectedItems.Count > 0);
        }

        private bool PasteCanExecute(TViewModel arg)
        {
            // The argument is ignored; paste is enabled whenever Buffer holds a List<TModel> and
            // users may create items.
            return Buffer.HasData<System.Collections.Generic.List<TModel>>() && CanUserCreateItems;
        }

        private void UndoExecute()
        {
            undoRedoManager.Undo();
        }

        private bool UndoCanExecute()
        {
            // Undo and redo availability comes straight from the manager's state.
            return undoRedoManager.HasUndoOperations;
        }

        private void RedoExecute()
        {
            undoRedoManager.Redo();
        }

        private bool RedoCanExecute()
        {
            return undoRedoManager.HasRedoOperations;
        }

        #endregion CanExecute
    }
}
