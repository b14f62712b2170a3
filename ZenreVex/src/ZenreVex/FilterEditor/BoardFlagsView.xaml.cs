using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for BoardFlagsView.xaml
    /// </summary>
    public partial class BoardFlagsView : UserControl
    {
        /// <summary>
        /// The constructor only loads the XAML; the view declares no properties of its own, so any
        /// state it shows must come from its DataContext.
        /// </summary>
        public BoardFlagsView()
        {
            InitializeComponent();
        }
    }
}
