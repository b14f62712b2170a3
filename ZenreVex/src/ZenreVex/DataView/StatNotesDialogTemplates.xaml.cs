namespace ZenreVex.DataView
{
    /// <summary>
    /// The templates of StatNotesDialogView and its hands menu (StatNotesDialogTemplates.xaml).
    /// </summary>
    public partial class StatNotesDialogTemplates
    {
        public StatNotesDialogTemplates()
        {
            InitializeComponent();
        }
    }
}
