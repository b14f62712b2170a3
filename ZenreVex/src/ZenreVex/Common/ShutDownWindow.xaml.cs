namespace ZenreVex.Common {
  /// <summary>
  /// Логика взаимодействия для ShutDownWindow.xaml
  /// </summary>
  public partial class ShutDownWindow {
    /// <summary>
    /// The window declares no content; construction only loads its empty markup.
    /// </summary>
    public ShutDownWindow() {
      InitializeComponent();
    }
  }
}
