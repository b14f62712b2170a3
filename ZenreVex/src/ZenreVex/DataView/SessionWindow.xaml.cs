using MaterialBrataRo;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The sessions window; its view model is a SessionsWindowViewModel.
    /// </summary>
    public partial class SessionWindow : MaterialWindow
    {
        public SessionWindow()
        {
            InitializeComponent();
        }
    }
}
