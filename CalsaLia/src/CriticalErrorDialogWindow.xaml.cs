namespace CalsaLia
{
    /// <summary>
    /// Interaction logic for CriticalErrorDialogWindow.xaml
    /// </summary>
    public partial class CriticalErrorDialogWindow
    {
        public CriticalErrorDialogWindow()
        {
            InitializeComponent();
        }
    }
}
