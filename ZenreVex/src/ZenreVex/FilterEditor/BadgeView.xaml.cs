using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The editor of one badge; its DataContext is a BadgeViewModel.
    /// </summary>
    public partial class BadgeView : UserControl
    {
        public BadgeView()
        {
            InitializeComponent();
        }
    }
}
