using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The editor of one expression stat; its DataContext is an ExpressionStatViewModel.
    /// </summary>
    public partial class ExpressionStatView : UserControl
    {
        public ExpressionStatView()
        {
            InitializeComponent();
        }
    }
}
