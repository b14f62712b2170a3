namespace ZenreVex.Config {
    
    
    /// <summary>
    /// ConfigDatabasesView
    /// </summary>
    public partial class ConfigDatabasesView : System.Windows.Controls.UserControl {
        
        public ConfigDatabasesView() {
            InitializeComponent();
        }
    }
}
