/*
 * WPF user control code-behind that holds no state or logic; the constructor just loads the
 * XAML-defined visual tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for HandStrengthTabView.xaml
    /// </summary>
    public partial class HandStrengthTabView : UserControl
    {
        public HandStrengthTabView()
        {
            InitializeComponent();
        }
    }
}
