using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Логика взаимодействия для StreetDetailsView.xaml
    /// </summary>
    public partial class StreetDetailsView : UserControl
    {
        public StreetDetailsView()
        {
            // InitializeComponent loads StreetDetailsView.xaml; without it the panel would show
            // nothing.
            InitializeComponent();
        }
    }
}
