/*
 * Keeps the grid's first column sized to the free space whenever the bound item collection
 * changes. When a binding pushes a new value to the grid, the items source is converted with Cast
 * to an ObservableCollection<HandInTabsData>, and a handler is attached to its CollectionChanged
 * event. That handler collapses the first column, forces a layout pass and then sets the column
 * back to one star, so the star width is worked out again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for HandsDataGrid.xaml
    /// </summary>
    public partial class HandsDataGrid : UserControl
    {
        public HandsDataGrid()
        {
            InitializeComponent();
        }

        private void dataGrid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (this.dataGrid.ItemsSource != null)
            {
                ((object)this.dataGrid.ItemsSource).Cast<ObservableCollection<HandInTabsData>>().CollectionChanged += CompletedTasks_CollectionChanged1;
            }
        }

        void CompletedTasks_CollectionChanged1(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.dataGrid.Columns[0].Width = 0;
            this.dataGrid.UpdateLayout();
            this.dataGrid.Columns[0].Width = new DataGridLength(1,DataGridLengthUnitType.Star);
        }
    }
}
