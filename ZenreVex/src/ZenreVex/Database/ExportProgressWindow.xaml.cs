/*
 * Code-behind for the export progress window; it only loads its XAML.
 */
using System.Windows;

namespace ZenreVex.Database
{
    public partial class ExportProgressWindow : Window
    {
        public ExportProgressWindow()
        {
            InitializeComponent();
        }
    }
}
