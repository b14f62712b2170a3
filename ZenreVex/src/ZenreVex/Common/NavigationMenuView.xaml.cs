/*
 * Binds function keys to navigation commands of the NavigationMenuViewModel held in DataContext,
 * with F3 to F8 and F12 each running one command. The handler is attached to the parent window's
 * PreviewKeyDown, so the keys work anywhere in that window. It leaves e.Handled unset, so the key
 * keeps routing after the command runs.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for NavigationMenuView.xaml
    /// </summary>
    public partial class NavigationMenuView : UserControl
    {
        public NavigationMenuView()
        {
            this.InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The cast throws if DataContext holds another type.
        /// </summary>
        private NavigationMenuViewModel ViewModel => (NavigationMenuViewModel)DataContext;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing stops the window handler from being attached again if the control is
            // loaded again.
            Loaded -= this.OnLoaded;
            UIElementExtensions.FindParentWindow(this).PreviewKeyDown += OnWindowPreviewKeyDown;
        }

        private void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F3)
            {
                ViewModel.OpenReportsCommand.Execute(null);
            }

            if (e.Key == Key.F4)
            {
                ViewModel.OpenSessionsCommand.Execute(null);
            }

            if (e.Key == Key.F5)
            {
                ViewModel.OpenHudEditorCommand.Execute(null);
            }

            if (e.Key == Key.F6)
            {
                ViewModel.OpenPopupEditorCommand.Execute(null);
            }

            if (e.Key == Key.F7)
            {
                ViewModel.OpenFiltersEditorCommand.Execute(null);
            }

            if (e.Key == Key.F8)
            {
                ViewModel.OpenMarkedHandsCommand.Execute(null);
            }

            if (e.Key == Key.F12)
            {
                ViewModel.OpenConfigurationEditorCommand.Execute(null);
            }
        }
    }
}
