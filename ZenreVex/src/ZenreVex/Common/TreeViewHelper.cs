/*
 * Gives a TreeView a two-way attached SelectedItem, plus an IsBroughtIntoViewWhenSelected flag on
 * its items. The first time SelectedItem changes on a tree, a watcher is created for it and kept
 * in a ConditionalWeakTable keyed by the tree, so the watcher lives as long as the tree without
 * keeping it alive. The watcher copies the tree's own selection changes into the attached
 * property. In the other direction it selects the matching container and, if that item carries the
 * flag, scrolls it into view.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class TreeViewHelper
    {
        /// <summary>
        /// One watcher exists per TreeView. It subscribes in its constructor and has no way to
        /// unsubscribe.
        /// </summary>
        private class TreeViewSelectionWatcher
        {
            private readonly TreeView tree;
            private object selectedItem;

            public TreeViewSelectionWatcher(TreeView tree)
            {
                this.tree = tree;
                // Writing the tree's selection back re-enters SelectItem only when the value
                // differs, and that item is already selected, so the round trip stops there.
                this.tree.SelectedItemChanged += (sender, args) => { TreeViewHelper.SetSelectedItem(this.tree, this.tree.SelectedItem); };
            }

            internal void SelectItem(object newItem)
            {
                this.selectedItem = newItem;

                // The tree's generator only holds containers for root items, so a nested or not
                // yet generated item gives null and nothing is selected.
                var item = (TreeViewItem) tree.ItemContainerGenerator.ContainerFromItem(newItem);
                if (item != null)
                {
                    item.IsSelected = true;
                    if (GetIsBroughtIntoViewWhenSelected(item))
                        item.BringIntoView();
                }
            }
        }

        /// <summary>
        /// Entries disappear when their TreeView is collected, and the watcher's event subscription
        /// goes with them.
        /// </summary>
        static ConditionalWeakTable<DependencyObject, TreeViewSelectionWatcher> helpersDictionary = new ConditionalWeakTable<DependencyObject, TreeViewSelectionWatcher>();

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(TreeViewHelper), new UIPropertyMetadata(null, SelectedItemPropertyChanged));

        public static object GetSelectedItem(DependencyObject obj)
        {
            return (object) obj.GetValue(SelectedItemProperty);
        }

        public static void SetSelectedItem(DependencyObject obj, object value)
        {
            obj.SetValue(SelectedItemProperty, value);
        }

        private static void SelectedItemPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Values set on anything but a TreeView are stored without effect.
            if (!(dependencyObject is TreeView))
                return;

            // GetValue builds the watcher on first use for a tree and returns the same one
            // afterwards.
            helpersDictionary.GetValue(dependencyObject, d => new TreeViewSelectionWatcher(d as TreeView)).SelectItem(e.NewValue);
        }

        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached("IsBroughtIntoViewWhenSelected", typeof(bool), typeof(TreeViewHelper),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        /// <summary>
        /// Read by the watcher when it selects an item, to decide whether to scroll that item into
        /// view.
        /// </summary>
        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool) treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var item = depObj as TreeViewItem;

            if (item == null)
                return;

            if (!(e.NewValue is bool))
                return;

            // Subscribes when the flag turns on and unsubscribes when it turns off.
            if ((bool) e.NewValue)
                item.Loaded += ItemLoaded;
            else
                item.Loaded -= ItemLoaded;
        }

        private static void ItemLoaded(object sender, RoutedEventArgs e)
        {
            var item = sender as TreeViewItem;
        }
    }
}
