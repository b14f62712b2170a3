using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MaterialBrataRo
{
    public static class ItemsControlExentensions
    {
        /// <summary>
        /// True while MoveItem re-inserts an item, so the control can tell a moved item's new
        /// container from a newly created one.
        /// </summary>
        public static readonly DependencyProperty IsMovingItemProperty = DependencyProperty.RegisterAttached(
            "IsMovingItem", typeof(bool), typeof(ItemsControlExentensions), new PropertyMetadata(false));

        public static bool GetIsMovingItem(DependencyObject obj) => (bool)obj.GetValue(IsMovingItemProperty);

        public static void SetIsMovingItem(DependencyObject obj, bool value) => obj.SetValue(IsMovingItemProperty, value);

        /// <summary>
        /// Moves the entry at fromIndex to toIndex, in the ItemsSource when there is one, else in Items.
        /// A moved selected entry stays selected.
        /// </summary>
        public static void MoveItem(this ItemsControl itemsControl, int fromIndex, int toIndex)
        {
            if (fromIndex == toIndex)
                return;

            var selector = itemsControl as Selector;
            var wasSelected = selector != null && selector.SelectedIndex == fromIndex;
            IList items = itemsControl.ItemsSource as IList ?? itemsControl.Items;

            SetIsMovingItem(itemsControl, true);
            try
            {
                var item = items[fromIndex];
                items.RemoveAt(fromIndex);
                items.Insert(toIndex, item);

                if (wasSelected)
                    selector.SelectedIndex = toIndex;
            }
            finally
            {
                SetIsMovingItem(itemsControl, false);
            }
        }
    }
}
