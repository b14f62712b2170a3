/*
 * Code-behind for the filter test window, whose constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialBrataRo;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for TestFilterWindow.xaml
    /// </summary>
    public partial class TestFilterWindow : MaterialWindow
    {
        public TestFilterWindow()
        {
            InitializeComponent();
        }
    }
}
