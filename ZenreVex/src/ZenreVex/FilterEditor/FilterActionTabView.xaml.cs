using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Логика взаимодействия для FilterActionTabView.xaml
    /// </summary>
    public partial class FilterActionTabView : UserControl
    {
        /// <summary>
        /// Element fields named in the XAML stay null until InitializeComponent runs, so code using
        /// them must follow it.
        /// </summary>
        public FilterActionTabView()
        {
            InitializeComponent();
        }
    }
}
