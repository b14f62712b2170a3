namespace ZenreVex.Config {
    
    
    /// <summary>
    /// ConfigCurrenciesView
    /// </summary>
    public partial class ConfigCurrenciesView : System.Windows.Controls.UserControl {
        
        public ConfigCurrenciesView() {
            InitializeComponent();
        }
    }
}
