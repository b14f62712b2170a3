/*
 * Keeps a most-recent-first list of up to two table sizes the user picked, saves it to the popup
 * HUD editor config, and passes every chosen size to the IAddTable handler. The constructor
 * subscribes to the size grid's selection event, wires the command that re-adds a remembered size,
 * and then restores the list from config. Picking from the grid can change the remembered list,
 * but re-adding a remembered size never does.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class AddTableDialogViewModel : ObservableObject
    {
        private readonly IAddTable addTableHandler;
        /// <summary>
        /// Cap on remembered sizes; both the trim in the selection handler and the load from config
        /// use it.
        /// </summary>
        private int lastAddedNumbersToRemember = 2;
        private TableSizeSelectionGridViewModel tableSizeDialog = new TableSizeSelectionGridViewModel(20, 16);
        private ObservableCollection<TableSize> lastTableSizes = new ObservableCollection<TableSize>();
        private ICommand firstTableSize;
        private ICommand secondTableSize;
        private RelayCommand<TableSize> addLastTableSizeCommand;

        public AddTableDialogViewModel(IAddTable iAddTable)
        {
            this.addTableHandler = iAddTable;

            // A size not yet in the list goes to the front, the last entry is dropped when over
            // the cap, and the list is saved; a size already listed is neither moved nor saved.
            // Example: [3x2, 4x4] plus 5x1 gives [5x1, 3x2], while picking 4x4 leaves it
            // unchanged. The table is added in both cases.
            TableSizeDialog.UserSelectedTableSize += (a, b) => {

                if(!LastTableSizes.Contains(b.TableSize)) {
                    LastTableSizes.Insert(0, b.TableSize);
                    if(LastTableSizes.Count > lastAddedNumbersToRemember)
                        LastTableSizes.Remove(LastTableSizes.Last());

                    ConfigPopupHudEditor.Instance.LastAddedTableSizes = LastTableSizes.ToList();
                    ConfigPopupHudEditor.Instance.Save();
                }

                AddTable(columns: b.TableSize.Columns, rows: b.TableSize.Rows);
            };

            // Re-adds a remembered size without touching the list or the config.
            AddLastTableSizeCommand = new RelayCommand<TableSize>(x => AddTable(x.Columns, x.Rows));

            // Restores at most lastAddedNumbersToRemember sizes in their stored order.
            ConfigPopupHudEditor.Instance.LastAddedTableSizes.Take(lastAddedNumbersToRemember).ForEach(LastTableSizes.Add);
        }

        public ICommand AddFirstPreviousTableCommand {
            get => firstTableSize;
            set => firstTableSize = value;
        }

        public ICommand AddSecondPreviousTableCommand {
            get => secondTableSize;
            set => secondTableSize = value;
        }

        public TableSizeSelectionGridViewModel TableSizeDialog {
            get => tableSizeDialog;
            set {
                tableSizeDialog = value;
                RaisePropertyChanged(nameof(TableSizeDialog));
            }
        }

        public ObservableCollection<TableSize> LastTableSizes {
            get => lastTableSizes;
            set {
                lastTableSizes = value;
                RaisePropertyChanged(nameof(LastTableSizes));
            }
        }

        public RelayCommand<TableSize> AddLastTableSizeCommand {
            get => addLastTableSizeCommand;
            set => addLastTableSizeCommand = value;
        }

        public void AddTable(int columns, int rows)
        {
            this.addTableHandler.AddTable(columns, rows);
        }
    }
}
