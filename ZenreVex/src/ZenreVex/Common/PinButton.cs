/*
 * Toggle button that pins its enclosing window: checking it passes true to
 * PinableWindowHelper.SetIsPinned for the window found by FindParentWindow, unchecking passes
 * false, and if no window is found nothing is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common;
namespace ZenreVex.Common
{
    public class PinButton : ToggleButton
    {
        public static readonly DependencyProperty AllowUnpinProperty =
            DependencyProperty.Register("AllowUnpin", typeof(bool), typeof(PinButton), new PropertyMetadata(false));
        public bool AllowUnpin
        {
            get => (bool)GetValue(AllowUnpinProperty);
            set => SetValue(AllowUnpinProperty, value);
        }
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            Window window = this.FindParentWindow();
            if (window != null)
                PinableWindowHelper.SetIsPinned(window, true);
            // With AllowUnpin false, its default, the first check disables the button, so the user
            // cannot uncheck it afterwards.
            if(!AllowUnpin)
                IsEnabled = false;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            Window window = this.FindParentWindow();
            if (window != null)
                PinableWindowHelper.SetIsPinned(window, false);
        }
    }
}
