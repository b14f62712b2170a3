using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for GameTypeOptionView.xaml
    /// </summary>
    public partial class GameTypeOptionView : UserControl
    {
        /// <summary>
        /// Code-behind holds no logic; this option view gets its data and behaviour from its
        /// binding.
        /// </summary>
        public GameTypeOptionView()
        {
            InitializeComponent();
        }
    }
}
