/*
 * Keeps a list of view models in step with the EntityRepository for T. It loads all entities at
 * construction, adds entities announced by MultiEntityCreated and refreshes those announced by
 * MultiEntitySaved. The isSilent and isMadeSave flags mute those handlers while this instance is
 * itself creating or saving an entity. Removing an item also moves its entity to the repository
 * bin, and each undo step pushes the other, so undo and redo alternate between restoring and
 * binning it.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Placeholders;
using System;
using System.Linq;

namespace ZenreVex.Common
{
    public class MultiEntityListViewModel<T, TViewModel> : ListViewModel<T, TViewModel> where T : MultiEntity, new() where TViewModel : ViewModelBase<T>
    {
        /// <summary>
        /// Holds the constructor argument as passed, which may be null, while the inherited
        /// UndoRedoManager property falls back to a new manager.
        /// </summary>
        private readonly UndoRedoManager undoRedoManager;

        private bool isSilent;

        private bool isMadeSave;

        public MultiEntityListViewModel(UndoRedoManager undoRedoManager = null, Func<T, TViewModel> createViewModelContructor = null) : base(Workflow.Get<EntityRepository<T>>().Entities.ToList(), undoRedoManager, createViewModelContructor)
        {
            this.undoRedoManager = undoRedoManager;

            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(OnMultiEntityCreated);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(OnMultiEntitySaved);

            AllowDragDropItems = false;
        }

        private void OnMultiEntityCreated(T item)
        {
            // Entities are matched by Id, so one already in the list is not added a second time.
            if (!isSilent && !Items.Contains(x => x.Model.Id == item.Id))
            {
                Items.Add(CreateViewModelInstance(item));
            }
        }

        public override void OnAddNewItemExecute()
        {
            // If creating the entity raises MultiEntityCreated during the call, the handler skips
            // it, and AddItem is the only add.
            isSilent = true;
            AddItem(CreateViewModelInstance(Workflow.Get<Factory<T>>().CreateObject("new name")));
            isSilent = false;
        }

        public override void RemoveItem(TViewModel itemToRemove)
        {
            // The base removal pushes the reinsert step and OnDeleted pushes the restore-from-bin
            // step inside the same transaction scope.
            using (new UndoTransaction(undoRedoManager, ""))
            {
                base.RemoveItem(itemToRemove);
                OnDeleted(itemToRemove.GetModel());
            }
        }

        public void Save(TViewModel item)
        {
            isMadeSave = true;
            item.GetModel().SaveEntity();
            isMadeSave = false;
        }

        public void OnDeleted(T item)
        {
            // The undo step restores the entity and in turn pushes OnDeleted, which gives the redo
            // path.
            UndoRedoManager.Push(new UndoRedoOperation<MultiEntityListViewModel<T, TViewModel>>(i => { i.OnDeletedUndo(item); }), this, "");
            Workflow.Get<EntityRepository<T>>().MoveToBin(item);
        }

        public void OnDeletedUndo(T item)
        {
            UndoRedoManager.Push(new UndoRedoOperation<MultiEntityListViewModel<T, TViewModel>>(i => { OnDeleted(item); }), this, "");
            Workflow.Get<EntityRepository<T>>().RestoreFromBin(item);
        }

        private void OnMultiEntitySaved(T item)
        {
            if (!isMadeSave)
            {
                // A saved entity with no matching view model is ignored.
                Items.FirstOrDefault(x => x.Model.Id == item.Id)?.SetModel(item);
            }
        }
    }
}
