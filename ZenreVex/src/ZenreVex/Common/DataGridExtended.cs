/*
 * A DataGrid that copies its current selection into the bindable SelectedItemsList dependency
 * property on every SelectionChanged, then scrolls the selected item into view.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class DataGridExtended : DataGrid
    {
        public DataGridExtended()
        {
            this.SelectionChanged += new SelectionChangedEventHandler(DataGridExtended_SelectionChanged);
        }

        void DataGridExtended_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedItemsList = SelectedItems;

            // SelectedItem is null when the selection is cleared, so in that case there is nothing
            // to scroll to.
            if (SelectedItem != null)
                ScrollIntoView(SelectedItem);
        }

        #region SelectedItemsList property

        /// <summary>
        /// Setting this from outside does not change the grid's selection, because the property has
        /// no change callback.
        /// </summary>
        public IList SelectedItemsList
        {
            get { return (IList)GetValue(SelectedItemsListProperty); }
            set { SetValue(SelectedItemsListProperty, value); }
        }

        // 使用 DependencyProperty 作为 SelectedItemsList 的支持存储。
        // 这使得该属性支持样式设置、绑定、外部数据替换等。
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(DataGridExtended), new PropertyMetadata(null));

        #endregion
    }
}
