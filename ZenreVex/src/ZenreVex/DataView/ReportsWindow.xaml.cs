/*
 * Code-behind for the reports window. The constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using MaterialBrataRo;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportsWindow.xaml
    /// </summary>
    public partial class ReportsWindow : MaterialWindow
    {
        public ReportsWindow()
        {
            InitializeComponent();
        }
    }
}
