/*
 * Hosts a WPF user control whose content is defined wholly in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigColorMarkersView.xaml
    /// </summary>
    public partial class ConfigColorMarkersView : UserControl, IComponentConnector
    {
        public ConfigColorMarkersView()
        {
            // Loads the markup; named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
