using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for FishRegOptionView.xaml
    /// </summary>
    public partial class FishRegOptionView : UserControl
    {
        /// <summary>
        /// Code-behind holds no logic; this option view gets its data and behaviour from its
        /// binding.
        /// </summary>
        public FishRegOptionView()
        {
            InitializeComponent();
        }
    }
}
