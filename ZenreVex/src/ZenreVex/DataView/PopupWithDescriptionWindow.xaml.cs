namespace ZenreVex.DataView
{
    using System.Windows;

    using global::Common;

    /// <summary>
    /// Interaction logic for PopupWithDescriptionWindow.xaml
    /// </summary>
    public partial class PopupWithDescriptionWindow : Window
    {
        /// <summary>
        /// Registered as a dependency property so XAML bindings can react to changes; defaults to
        /// true, which the parameterless constructor keeps because it never reads the saved
        /// setting.
        /// </summary>
        public static readonly DependencyProperty IsDescriptionVisibleProperty =
            DependencyProperty.Register("IsDescriptionVisible", typeof (bool), typeof (PopupWithDescriptionWindow), new PropertyMetadata(true));

        public PopupWithDescriptionWindow()
        {
            this.InitializeComponent();
        }

        public PopupWithDescriptionWindow(UIElement popupView, UIElement descriptionView)
        {
            // Must run before the border assignments below, since PopupViewBorder and
            // DescriptionViewBorder are created from the XAML and are null until then.
            this.InitializeComponent();

            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(this, 5d, 5d);

            WindowPositionHelper.SetAdjustPositionToFitMonitor(this, true);

            this.PopupViewBorder.Child = popupView;
            this.DescriptionViewBorder.Child = descriptionView;
            // Read from the shared ConfigPopupsOnStats instance, so the popup opens with the last
            // choice either click handler saved.
            this.IsDescriptionVisible = ConfigPopupsOnStats.Instance.IsDescriptionVisible;
        }

        public bool IsDescriptionVisible
        {
            get
            {
                return (bool)this.GetValue(IsDescriptionVisibleProperty);
            }

            set
            {
                this.SetValue(IsDescriptionVisibleProperty, value);
            }
        }

        /// <summary>
        /// Updates this window and the shared setting together, then saves it so later popups open
        /// the same way.
        /// </summary>
        private void ShowDescriptionClick(object sender, RoutedEventArgs e)
        {
            this.IsDescriptionVisible = true;
            ConfigPopupsOnStats.Instance.IsDescriptionVisible = true;
            ConfigPopupsOnStats.Instance.Save();
            ZenreVex.Common.PinableWindowHelper.SetIsPinned(this, true);
        }

        private void HideDescriptionClick(object sender, RoutedEventArgs e)
        {
            this.IsDescriptionVisible = false;
            ConfigPopupsOnStats.Instance.IsDescriptionVisible = false;
            ConfigPopupsOnStats.Instance.Save();
            // Both handlers pin the window after toggling.
            ZenreVex.Common.PinableWindowHelper.SetIsPinned(this, true);
        }
    }
}
