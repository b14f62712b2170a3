using System.Windows;

namespace LockConfig
{
    /// <summary>
    /// Interaction logic for App.xaml: the tool opens its lock dialog and ends when it is closed.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new LockDialogWindow().Show();
        }
    }
}
