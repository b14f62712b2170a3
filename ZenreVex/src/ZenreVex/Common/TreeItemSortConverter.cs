using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;

namespace ZenreVex.Common
{
    public class TreeItemSortConverter : MarkupConverter
    {
        /// <summary>
        /// Wraps the bound list in a ListCollectionView so the view, not the source list, is sorted
        /// by TreeItemsSortComparer.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new System.Windows.Data.ListCollectionView(value as System.Collections.IList) { CustomSort = new TreeItemsSortComparer() };
        }
    }

    public class TreeItemsSortComparer : System.Collections.IComparer, System.Collections.Generic.IComparer<ITreeItem>
    {
        public int Compare(object x, object y)
        {
            // Folders come before all other items. Folders are ordered by name and other items by
            // partial path, both ordinal and case-insensitive. For example, folder "b" against
            // file "A.txt" gives -1, and file against folder gives 1.
            if (x is FolderTreeItem && y is FolderTreeItem)
            {
                return String.Compare(x.Cast<FolderTreeItem>().FolderName, y.Cast<FolderTreeItem>().FolderName, StringComparison.OrdinalIgnoreCase);
            }
            if (!(x is FolderTreeItem) && !(y is FolderTreeItem))
            {
                return String.Compare(x.Cast<ITreeItem>().GetPartialPath(), y.Cast<ITreeItem>().GetPartialPath(), StringComparison.OrdinalIgnoreCase);
            }
            if (!(x is FolderTreeItem))
                return 1;
            return -1;
        }

        public int Compare(ITreeItem x, ITreeItem y)
        {
            // The generic overload delegates to the object version, so both sort identically.
            return Compare((object)x, (object)y);
        }
    }
}
