/*
 * Code-behind for the filter dialog's item list; it only loads the layout defined in XAML and has
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterDialogItemsView.xaml
    /// </summary>
    public partial class ReportFilterDialogItemsView : UserControl
    {
        public ReportFilterDialogItemsView()
        {
            InitializeComponent();
        }
    }
}
