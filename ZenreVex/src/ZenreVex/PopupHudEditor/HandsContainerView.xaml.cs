using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for HandsContainerView.xaml
    /// </summary>
    public partial class HandsContainerView : UserControl
    {
        public HandsContainerView()
        {
            // InitializeComponent loads the XAML layout; named elements from the markup stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
