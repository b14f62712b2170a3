namespace ZenreVex.Config {
    
    
    /// <summary>
    /// HudProfileHotKeyOptionsView
    /// </summary>
    public partial class HudProfileHotKeyOptionsView : System.Windows.Controls.UserControl {
        
        public HudProfileHotKeyOptionsView() {
            InitializeComponent();
        }
    }
}
