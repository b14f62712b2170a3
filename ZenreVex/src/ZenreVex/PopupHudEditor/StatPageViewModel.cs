using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A tab (stat page) of a popup in the editor: the items placed on it. Each page keeps its own
    /// undo history.
    /// </summary>
    public class StatPageViewModel : ViewModelBase<StatPage>, IUndoRedoScope
    {
        private string name;
        private bool wantsReceiveItem;

        public StatPageViewModel(StatPage model, object parent = null) : base(model, false, parent)
        {
            SetModel(model);
            CreateTableInCenterCommand = new RelayCommand<CreateTableCommandParameter>(CreateTable);
            DeleleSelectedItemsCommand = new RelayCommand(DeleteSelectedItems);
        }

        public RelayCommand<CreateTableCommandParameter> CreateTableInCenterCommand { get; }

        public ICommand DeleleSelectedItemsCommand { get; }

        /// <summary>
        /// The stats table whose cell has the keyboard focus; copy, cut, paste and clear act on it.
        /// </summary>
        public StatsTableViewModel FocusedStatsTable => GetStatsTables().FirstOrDefault(table => table.Cells.Any(cell => cell.IsFocused));

        public UndoRedoManager UndoRedoManager { get; } = new UndoRedoManager();

        public ObservableCollection<StatPageItemViewModel> StatPageItems { get; } = new ObservableCollection<StatPageItemViewModel>();

        public string Name { get => name; set { name = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Set while an item dragged over the page would be dropped into it.
        /// </summary>
        public bool WantsReceiveItem { get => wantsReceiveItem; set { wantsReceiveItem = value; RaisePropertyChanged(); } }

        public override void SetModel(StatPage model)
        {
            base.SetModel(model);
            Name = model.Name;
            StatPageItems.Clear();
            foreach (var item in model.StatPageItems)
            {
                StatPageItems.Add(item.GetViewModel(UndoRedoManager, this));
            }
        }

        public override StatPage GetModel(StatPage model)
        {
            model.Name = Name;
            model.StatPageItems = StatPageItems.Select(item => item.GetModel()).ToList();
            return model;
        }

        /// <summary>
        /// Places the item on this page (its undo history becomes this page's) and pushes its
        /// removal to undo.
        /// </summary>
        public StatPageItemViewModel AddItem(StatPageItemViewModel item)
        {
            item.Parent = this;
            item.UndoRedoManager = UndoRedoManager;
            if (item.Model.IdInPage == 0)
            {
                item.Model.IdInPage = IdHelper.GenerateUniqueShortId(GetAllItems().Select(i => i.Model.IdInPage).ToList());
            }

            StatPageItems.Add(item);
            UndoRedoManager.Push(new UndoRedoOperation<StatPageItemViewModel>(x => RemoveItem(x)), item, nameof(AddItem));
            return item;
        }

        public void RemoveItem(StatPageItemViewModel item)
        {
            if (!StatPageItems.Remove(item))
                return;

            UndoRedoManager.Push(new UndoRedoOperation<StatPageItemViewModel>(x => AddItem(x)), item, nameof(RemoveItem));
            this.FindRootParent<EditorViewModel>()?.OnStatPageItemRemoved(item);
        }

        /// <summary>
        /// The items of this page and, depth first, those of the popups nested in it.
        /// </summary>
        public IEnumerable<StatPageItemViewModel> GetAllItems()
        {
            foreach (var item in StatPageItems)
            {
                yield return item;
                if (item.Content is PopupViewModel popup)
                {
                    foreach (var nested in popup.StatPages.SelectMany(page => page.GetAllItems()))
                        yield return nested;
                }
            }
        }

        public IEnumerable<StatsTableViewModel> GetStatsTables()
        {
            return GetAllItems().Select(item => item.Content).OfType<StatsTableViewModel>();
        }

        /// <summary>
        /// The selected cells of every stats table on the page, nested popups included.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetSelectedCells()
        {
            return GetStatsTables().SelectMany(table => table.SelectedCells).ToList();
        }

        /// <summary>
        /// Places an empty stats table of the given size at the given point; it sizes itself to
        /// its cells.
        /// </summary>
        private void CreateTable(CreateTableCommandParameter parameter)
        {
            var item = new StatPageItem
            {
                Bounds = new Rect(parameter.Point.X, parameter.Point.Y, double.NaN, double.NaN),
                Content = new StatsTable(parameter.TableSize.Columns, parameter.TableSize.Rows, Array.Empty<StatsTableCell>())
            };
            using (new UndoTransaction(UndoRedoManager, nameof(CreateTable)))
            {
                AddItem(item.GetViewModel(UndoRedoManager, this));
            }
        }

        /// <summary>
        /// Removes the selected items of this page and of the popups nested in it, as one undo step.
        /// </summary>
        private void DeleteSelectedItems()
        {
            var selectedItems = GetAllItems().Where(item => item.IsSelected).ToList();
            using (new UndoTransaction(UndoRedoManager, nameof(DeleteSelectedItems)))
            {
                foreach (var item in selectedItems)
                {
                    (item.Parent as StatPageViewModel)?.RemoveItem(item);
                }
            }
        }

        /// <summary>
        /// A click on the page outside its items unselects them.
        /// </summary>
        public void OnEmptySpaceClick()
        {
            foreach (var item in GetAllItems())
            {
                item.IsSelected = false;
            }
        }
    }
}
