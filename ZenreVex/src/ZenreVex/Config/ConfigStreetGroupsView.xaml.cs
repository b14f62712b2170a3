/*
 * Backs a WPF user control with no logic beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ZenreVex.FilterEditor;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigStreetGroupsView.xaml
    /// </summary>
    public partial class ConfigStreetGroupsView : UserControl, IComponentConnector
    {
        public ConfigStreetGroupsView()
        {
            // Builds the markup's elements and bindings, so it must run before anything uses them.
            this.InitializeComponent();
        }
    }
}
