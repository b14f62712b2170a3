using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigView.xaml
    /// </summary>
    public partial class ConfigView : UserControl
    {
        /// <summary>
        /// Code-behind holds no logic; the settings page takes its behaviour from a ConfigViewModel
        /// bound in XAML.
        /// </summary>
        public ConfigView()
        {
            InitializeComponent();
        }
    }
}
