using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// TreeView StyleSelector for differentiate the content template of <see cref="FolderTreeItem"/> and single entity in <see cref="MultiEntityRootFolder{T}"/> item.
    /// </summary>
    public class TreeViewStyleSelector : StyleSelector
    {
        Style folderItemStyle;
        public Style FolderItemStyle
        {
            get { return this.folderItemStyle; }
            set { this.folderItemStyle = value; }
        }

        Style singleItemStyle;
        public Style SingleItemStyle
        {
            get { return this.singleItemStyle; }
            set { this.singleItemStyle = value; }
        }

        /// <summary>
        /// Every item that is not a FolderTreeItem gets SingleItemStyle, including null. A style
        /// that was never set is returned as null.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is FolderTreeItem)
            {
                return FolderItemStyle;
            }
            return SingleItemStyle;
        }
    }
}
