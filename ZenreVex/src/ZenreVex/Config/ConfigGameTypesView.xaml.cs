using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigGameTypesView.xaml
    /// </summary>
    public partial class ConfigGameTypesView : UserControl
    {
        /// <summary>
        /// Code-behind holds no logic; the game types page is driven by the
        /// ConfigGameTypesViewModel it is bound to.
        /// </summary>
        public ConfigGameTypesView()
        {
            InitializeComponent();
        }
    }
}
