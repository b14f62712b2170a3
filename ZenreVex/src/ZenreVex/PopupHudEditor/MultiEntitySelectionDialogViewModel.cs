/*
 * Keeps a list of T entities and the current selection, with commands to create, clone, delete,
 * select and rename them. The constructor resolves a factory and a repository from Workflow,
 * copies the repository's entities into AvailableItems, then builds the commands. Create and Clone
 * ask the factory for a new entity and stop on a null result; otherwise they add it, select it and
 * turn on edit mode. Delete removes an entity only after the factory's dialog confirms, and clears
 * the selection if it was that entity.
 */
using Common;
using ZenreVex.Common;
using Placeholders;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
    public class MultiEntitySelectionDialogViewModel<T> : ObservableObject where T : MultiEntity, new()
    {

        public event Action<T> SelectedItemChanged;


        FactoryWithDialogs<T> _factory;


        public MultiEntitySelectionDialogViewModel()
        {
            _factory = Workflow.Get<FactoryWithDialogs<T>>();
            // The empty handler lets the setter invoke the event without a null check; handlers
            // added later with += run alongside it.
            SelectedItemChanged = value =>
            {
            };
            // Must exist before the next line, because Save adds each repository entity to it.
            _availableItems = new ObservableCollection<T>();

            Workflow.Get<EntityRepository<T>>().Entities.ForEach(Save);
            // Commands are built last, so their properties stay null until this call.
            Initialize();
        }

        T _selectedItem;
        public T SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Compared before assigning, so assigning the same item again raises
                // PropertyChanged but not SelectedItemChanged.
                bool isChanged = value != _selectedItem;
                _selectedItem = value;
                if (isChanged)
                {
                    SelectedItemChanged(value);
                }

                RaisePropertyChanged(nameof(SelectedItem));
            }
        }


        ObservableCollection<T> _availableItems;
        public ObservableCollection<T> AvailableItems
        {
            get => _availableItems;
            set
            {
                _availableItems = value;
                RaisePropertyChanged(nameof(AvailableItems));
            }
        }


        bool _isSelectedItemInEditMode;


        public bool IsSelectedItemInEditMode
        {
            get => _isSelectedItemInEditMode;
            set
            {
                _isSelectedItemInEditMode = value;
                RaisePropertyChanged(nameof(IsSelectedItemInEditMode));
            }
        }


        void Initialize()
        {
            // Clone and Rename are enabled only while an item is selected, and Clone reads
            // SelectedItem directly. Delete checks its command parameter instead.
            CloneCommand = new RelayCommand(Clone, CanExecuteWhenItemSelected);
            CreateCommand = new RelayCommand(Create);
            DeleteCommand = new RelayCommand<T>(Delete, isNotNull);
            SwitchSelectedItemCommand = new RelayCommand<T>(selectItem);
            RenameCommand = new RelayCommand(startRenaming, CanExecuteWhenItemSelected);
        }


        RelayCommand _cloneCommand;
        ICommand _createCommand;
        RelayCommand<T> _deleteCommand;
        RelayCommand<T> _switchSelectedItemCommand;
        ICommand _renameCommand;


        public RelayCommand CloneCommand
        {
            get => _cloneCommand;
            set => _cloneCommand = value;
        }
        public ICommand CreateCommand
        {
            get => _createCommand;
            set => _createCommand = value;
        }
        public RelayCommand<T> DeleteCommand
        {
            get => _deleteCommand;
            set => _deleteCommand = value;
        }
        public RelayCommand<T> SwitchSelectedItemCommand
        {
            get => _switchSelectedItemCommand;
            set => _switchSelectedItemCommand = value;
        }
        public ICommand RenameCommand
        {
            get => _renameCommand;
            set => _renameCommand = value;
        }



        void Create()
        {
            // A null result leaves the list, the selection and edit mode unchanged.
            T newEntity = _factory.CreateObject("new name");

            if (newEntity is null)
            {
                return;
            }

            AvailableItems.Add(newEntity);
            SelectedItem = newEntity;
            IsSelectedItemInEditMode = true;
        }


        void Clone()
        {
            // The selected item is the source of the clone, and its CreateCloneName supplies the
            // name.
            T clone = _factory.CloneObject(SelectedItem.CreateCloneName(), SelectedItem);

            if (clone is null)
            {
                return;
            }

            AvailableItems.Add(clone);
            SelectedItem = clone;
            IsSelectedItemInEditMode = true;
        }


        void Delete(T entity)
        {
            // The list changes only when DeleteWithDialog returns true.
            if (_factory.DeleteWithDialog(entity))
            {
                AvailableItems.Remove(entity);

                if (SelectedItem == entity)
                {
                    // This goes through the setter, so SelectedItemChanged fires with default.
                    SelectedItem = default;
                }
            }
        }


        /// <summary>
        /// Only adds to AvailableItems; the constructor uses it to load the repository's entities.
        /// </summary>
        void Save(T entity)
        {
            AvailableItems.Add(entity);
        }


        bool CanExecuteWhenItemSelected() => SelectedItem != null;


        void selectItem(T entity)
        {
            SelectedItem = entity;
        }


        void startRenaming()
        {
            IsSelectedItemInEditMode = true;
        }


        bool isNotNull(T entity) => entity != null;
    }
}
