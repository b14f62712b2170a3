/*
 * WPF user control code-behind that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for HandViewAutoReplayButton.xaml
    /// </summary>
    public partial class HandViewAutoReplayButton : UserControl
    {
        public HandViewAutoReplayButton()
        {
            // Named XAML elements stay null until this call builds the tree.
            InitializeComponent();
        }
    }
}
