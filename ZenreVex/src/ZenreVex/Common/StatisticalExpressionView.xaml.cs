/*
 * WPF user control code-behind whose only logic is building its XAML-defined layout on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for StatisticalExpressionView.xaml
    /// </summary>
    public partial class StatisticalExpressionView : UserControl
    {
        public StatisticalExpressionView()
        {
            // Loads the markup; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
