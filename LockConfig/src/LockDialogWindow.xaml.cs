using System.Windows;

namespace LockConfig
{
    /// <summary>
    /// Interaction logic for LockDialogWindow.xaml: the tool's only window, over a new LockDialogViewModel.
    /// </summary>
    public partial class LockDialogWindow : Window
    {
        public LockDialogWindow()
        {
            InitializeComponent();
            DataContext = new LockDialogViewModel();
        }
    }
}
