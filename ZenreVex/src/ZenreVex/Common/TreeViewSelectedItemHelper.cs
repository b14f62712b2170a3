/*
 * Another two-way attached SelectedItem for a TreeView, switched on through Enable. Once it is
 * enabled, the tree's SelectedItemChanged writes its selection into the attached property. Setting
 * the property from outside selects the container for that item. Both directions cast the target
 * to TreeView.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class TreeViewSelectedItemHelper
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(TreeViewSelectedItemHelper), new PropertyMetadata(false, OnEnablePropertyChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        /// <summary>
        /// Runs on every change of Enable, and each run adds another handler.
        /// </summary>
        private static void OnEnablePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DependencyObject dependencyObject = (DependencyObject) sender;
            TreeView treeView = (TreeView) dependencyObject;
            treeView.SelectedItemChanged += delegate (object sender2, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
            {
                // The reference check skips the write when the property already holds the tree's
                // selection, which ends the loop through OnSelectedItemPropertyChanged.
                if (GetSelectedItem(dependencyObject) != treeView.SelectedItem)
                    SetSelectedItem(treeView, treeView.SelectedItem);
            };
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(TreeViewSelectedItemHelper), new PropertyMetadata(null, OnSelectedItemPropertyChanged));

        public static object GetSelectedItem(DependencyObject obj)
        {
            return obj.GetValue(SelectedItemProperty);
        }

        public static void SetSelectedItem(DependencyObject obj, object value)
        {
            obj.SetValue(SelectedItemProperty, value);
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TreeView treeView = (TreeView) sender;
            // Reads the stored value, which equals e.NewValue. Only containers of root items can
            // be found, so deeper items are not selected.
            var treeViewItem = (TreeViewItem) treeView.ItemContainerGenerator.ContainerFromItem(GetSelectedItem(sender));
            if (treeViewItem != null)
                treeViewItem.IsSelected = true;
        }
    }
}
