namespace ZenreVex.Common
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WorkerView.xaml
    /// </summary>
    public partial class WorkerView : UserControl
    {
        public WorkerView()
        {
            // Loads the XAML-defined layout; named child elements are unset before this call.
            InitializeComponent();
        }
    }
}
