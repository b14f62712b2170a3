/*
 * Code-behind for a WPF user control whose layout comes entirely from its paired XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView.Reports.Header
{
    /// <summary>
    /// Логика взаимодействия для ReportLastFiltersDialogView.xaml
    /// </summary>
    public partial class ReportLastFiltersDialogView : UserControl
    {
        public ReportLastFiltersDialogView()
        {
            // Builds the XAML-declared content; without this call the control shows nothing.
            this.InitializeComponent();
        }
    }
}
