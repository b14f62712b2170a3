/*
 * Code-behind for a WPF user control; its constructor only builds the layout defined in XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for HandStrengthExpressionPanelView.xaml
    /// </summary>
    public partial class HandStrengthExpressionPanelView : UserControl
    {
        public HandStrengthExpressionPanelView()
        {
            InitializeComponent();
        }
    }
}
