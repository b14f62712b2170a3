/*
 * Loading splash window that runs DpiPixelExtensions.InitM once loaded and whose close button
 * shuts down the entire application.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace CalsaLia
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen
    {
        public SplashScreen() 
        {
            InitializeComponent();
            Loaded += (s, e) => Common.DpiPixelExtensions.InitM(this);
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            ApplicationHelper.ShutDown();
        }
    }
}
