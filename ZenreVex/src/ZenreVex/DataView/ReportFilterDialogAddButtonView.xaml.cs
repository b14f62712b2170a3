/*
 * Code-behind for a control whose button shows and hides a popup of add choices.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterDialogAddButtonView.xaml
    /// </summary>
    public partial class ReportFilterDialogAddButtonView : UserControl
    {
        public ReportFilterDialogAddButtonView()
        {
            InitializeComponent();
        }

        private void OpenMenu_OnClick(object sender, RoutedEventArgs e)
        {
            // This toggles the popup rather than only opening it, so a second click on the same
            // button closes it again.
            addPopup.IsOpen = !addPopup.IsOpen;
        }
    }
}
