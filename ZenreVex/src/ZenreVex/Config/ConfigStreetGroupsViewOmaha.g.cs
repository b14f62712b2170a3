namespace ZenreVex.Config {
    
    
    /// <summary>
    /// ConfigStreetGroupsViewOmaha
    /// </summary>
    public partial class ConfigStreetGroupsViewOmaha : System.Windows.Controls.UserControl {
        
        public ConfigStreetGroupsViewOmaha() {
            InitializeComponent();
        }
    }
}
